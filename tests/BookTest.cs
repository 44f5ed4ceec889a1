/*
 * Checks the virtual book's areas: the metadata generator builds an area's name from a page number
 * and an index, and in the book scene clicking, hovering and leaving areas log their events, with
 * hovering giving the overlay a quarter-grey colour and leaving setting its alpha to zero.
 */
using EduUtils.Interface.VirtualRevista.Areas.Internal;
using UnityEngine;
using Xunit;

public class BookTest : GameTest
{
    [Fact]
    public void GeneratorNumbersTheLeftPageAndTheNextOneFromOne()
    {
        var generator = ScriptableObject.CreateInstance<VirtualBookMetadataGenerator>();
        // Page 4 on the left with index 0 gives "4_1"; on the right with index 2 it gives "5_3",
        // the following page with the index plus one.
        Assert.Equal("4_1", generator.Generate(new DrawnArea { Side = PageSide.LEFT }, 4, 0));
        Assert.Equal("5_3", generator.Generate(new DrawnArea { Side = PageSide.RIGHT }, 4, 2));
    }

    [Fact]
    public void AreaRaisesClickOverAndExitAndShowsItsOverlayWhileHovered()
    {
        Load("book");
        Click("4_1");
        Assert.Contains("OnAreaClick 4_1", Log);

        GameObject area = Scenes.Find("5_1");
        SpriteRenderer overlay = area.GetComponent<SpriteRenderer>();
        Assert.True(PlayerLoop.Hover(area));
        PlayerLoop.Step();
        Assert.Contains("OnAreaOver 5_1", Log);
        Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 0.25f), overlay.color);

        Assert.True(PlayerLoop.Leave(area));
        Assert.Contains("OnAreaExit 5_1", Log);
        Assert.Equal(0, overlay.color.a);
    }
}
