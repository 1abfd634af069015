/*
 * Data-free marker on serialized fields, for a property drawer to key on.
 */
using UnityEngine;

public class MenuNameAttribute : PropertyAttribute
{
}
