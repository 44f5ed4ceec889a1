using EduUtils.Interface.VirtualRevista.Areas.Internal;
using UnityEngine;

namespace EduUtils.Interface.VirtualRevista.Areas
{
    /// <summary>
    /// Makes the metadata string of a drawn page area.
    /// </summary>
    public abstract class AbstractMetadataGenerator : ScriptableObject
    {
        public abstract string Generate(DrawnArea area, int leftPageNumber, int indexOnPage);

        public abstract void Reset();
    }
}

namespace EduUtils.Interface.VirtualRevista.Areas.Internal
{
    public enum PageSide
    {
        LEFT,
        RIGHT
    }

    /// <summary>
    /// An area drawn on one side of a spread.
    /// </summary>
    public class DrawnArea
    {
        public PageSide Side { get; set; }
    }
}
