/*
 * Builds an area's metadata as "page_index". Areas on the right side use leftPageNumber + 1, and
 * the index is made 1-based. For example, left page 4, a right-side area and index 0 give "5_1".
 */
using EduUtils.Interface.VirtualRevista.Areas;
using EduUtils.Interface.VirtualRevista.Areas.Internal;
using UnityEngine;

[CreateAssetMenu(fileName = "VirutalBookMetadadaGenerator", menuName = "ScriptableObjects/VirtualBookMetadataGenerator", order = 1)]
public class VirtualBookMetadataGenerator : AbstractMetadataGenerator
{
    public override string Generate(DrawnArea area, int leftPageNumber, int indexOnPage)
    {
        int pageNum = (area.Side == PageSide.LEFT) ? leftPageNumber : leftPageNumber + 1;
        return string.Format("{0}_{1}", pageNum, indexOnPage + 1);
    }

    public override void Reset()
    {
    }
}
