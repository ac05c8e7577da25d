using System.Collections;
using System.Collections.Generic;
using Unit = Fury.Behaviors.Unit;

namespace Fury.Controllers
{
    /// <summary>
    /// The units a player has selected, each once.
    /// </summary>
    [System.Serializable]
    public class SelectionController : IEnumerable<Unit>
    {
        readonly List<Unit> Units = new List<Unit>();

        public void Add(Unit unit)
        {
            if (unit && !Units.Contains(unit))
                Units.Add(unit);
        }

        public void Remove(Unit unit)
        {
            Units.Remove(unit);
        }

        public void Clear()
        {
            Units.Clear();
        }

        /// <summary>
        /// Drops the units that have died or been destroyed.
        /// </summary>
        public void Prune()
        {
            Units.RemoveAll(u => u == null || u.IsDestroyed);
        }

        public IEnumerator<Unit> GetEnumerator()
        {
            return Units.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
