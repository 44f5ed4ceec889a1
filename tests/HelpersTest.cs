/*
 * Checks three helpers on bare objects without a loaded scene: the UGS init event,
 * GetOrAddComponent and tinting a sprite with its children.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HelpersTest : GameTest
{
    [Fact]
    public void UGSInitCompleteFiresOnceWithTrue()
    {
        var fired = new List<bool>();
        new GameObject("UGS").AddComponent<UGSInit>().UGSInitComplete += fired.Add;
        // After three frames the event has fired exactly once, with true.
        PlayerLoop.Step(3);
        Assert.Equal(new[] { true }, fired);
    }

    [Fact]
    public void GetOrAddComponentKeepsTheExistingOneAndAddsAMissingOne()
    {
        var g = new GameObject("thing");
        var collider = g.AddComponent<BoxCollider2D>();
        Assert.Same(collider, g.GetOrAddComponent<BoxCollider2D>());
        // A missing component is added, and the returned one is the one the object now holds.
        SpriteRenderer added = g.GetOrAddComponent<SpriteRenderer>();
        Assert.Same(added, g.GetComponent<SpriteRenderer>());
    }

    [Fact]
    public void SetColorWithChildrenTintsInactiveChildrenToo()
    {
        var parent = new GameObject("parent").AddComponent<SpriteRenderer>();
        var child = new GameObject("child").AddComponent<SpriteRenderer>();
        child.transform.SetParent(parent.transform, false);
        // The child is deactivated, so the tint must reach inactive children as well.
        child.gameObject.SetActive(false);
        parent.SetColorWithChildren(Color.black);
        Assert.Equal(Color.black, parent.color);
        Assert.Equal(Color.black, child.color);
    }
}
