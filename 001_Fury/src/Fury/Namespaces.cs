// Namespaces that game files import but take nothing from; declared so their using lines resolve.
namespace Fury.Controller { }
namespace Fury.Database.Entities { }
namespace Fury.Modifiers { }
namespace Fury.Natives { }
namespace Fury.Properties { }
namespace Fury.Triggers { }
namespace Fury.Upgrades { }
namespace Fury.Util { }
namespace Fury.Utility { }
namespace JetFighter { }
