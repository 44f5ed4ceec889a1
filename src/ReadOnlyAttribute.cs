/*
 * Empty property attribute used to tag serialized fields such as ClickablePageArea's metadata.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{

}
