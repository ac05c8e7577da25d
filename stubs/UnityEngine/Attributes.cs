// Stands in for Unity's script attributes (AddComponentMenu, RequireComponent, ExecuteInEditMode, RPC); only RequireComponent carries something the engine uses.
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
        // Added along with the script that asks for it.
        internal readonly Type requiredComponent;

        public RequireComponent(Type requiredComponent) { this.requiredComponent = requiredComponent; }
    }

    public sealed class ExecuteInEditMode : Attribute { }

    // Marks a method that NetworkView.RPC may call.
    public sealed class RPC : Attribute { }
}
