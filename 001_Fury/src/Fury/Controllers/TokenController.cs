using Fury.Behaviors;
using Fury.General;

namespace Fury.Controllers
{
    /// <summary>
    /// The token stacks a unit or deposit holds; Manager adds, changes and removes them.
    /// </summary>
    public class TokenController
    {
        internal TokenController()
        {
            Stacks = new ReadOnlyList<Stack>();
        }

        public ReadOnlyList<Stack> Stacks { get; private set; }
    }
}
