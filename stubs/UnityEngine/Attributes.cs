// Stands in for Unity's script attributes (AddComponentMenu, RequireComponent, ExecuteInEditMode, RPC); only RPC is read, by NetworkView.RPC.
using System;

namespace UnityEngine
{
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public sealed class ExecuteInEditMode : Attribute { }

    // Marks a method that NetworkView.RPC may call.
    public sealed class RPC : Attribute { }
}
