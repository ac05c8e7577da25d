/*
 * Adds nothing to Token; LootCrate merges duplicate stacks only when their token derives from this
 * class.
 */
using UnityEngine;
using Fury;
using Fury.Database;

class Consumable : Token
{
}
