using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A voice names a family member; the player clicks that member, then what they are doing.
    /// </summary>
    [Scene]
    public static void FamilyActivitiesGame()
    {
        // Every sprite is cut from the same Blank texture, so only its name tells one apart from
        // another.
        Sprite Named(string name)
        {
            Sprite s = Sprite.Create(Blank, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
        FamilyPair Pair(string first, string firstImage, string second, string secondImage)
        {
            // Each member gets a sprite, an activity picture and a clip, all named from the given
            // words.
            return new FamilyPair
            {
                FirstPerson = Named(first), FirstPersonImage = Named(firstImage), FirsPersonClip = Clip(first),
                SecondPerson = Named(second), SecondPersonImage = Named(secondImage), SecondPersonClip = Clip(second)
            };
        }
        GameObject Card(string name, float x, float y)
        {
            GameObject g = Prefab(name);
            g.transform.localPosition = new Vector3(x, y, 0);
            Picture(g, name);
            return g;
        }
        var pairs = ScriptableObject.CreateInstance<PairDefinition>();
        // Two pairs: mum cooking with dad reading, and grandma knitting with grandpa fishing.
        Set(pairs, "_familyPairsDefinition", new List<FamilyPair>
        {
            Pair("mum", "cooking", "dad", "reading"),
            Pair("grandma", "knitting", "grandpa", "fishing")
        });
        var game = Obj("Game").AddComponent<FamilyActivitiesGame>();
        Set(game, "_lifeHud", Lives());
        Set(game, "_clickFXClip", Clip("click", 0.5f));
        Set(game, "_goodFXClip", Clip("good", 0.5f));
        Set(game, "_badFXClip", Clip("bad", 0.5f));
        Set(game, "_familyDefinition", pairs);
        Set(game, "_starsFX", Effect());
        Set(game, "_relistenButton", Button("relisten", null, 0, -4));
        // The member cards sit in the upper row at y 2 and their activity cards below at y -2. The
        // first pair's cards are on the left, at x -3.
        Set(game, "_firstMemberPrefab", Card("member1", -3, 2));
        Set(game, "_secondMemberPrefab", Card("member2", 3, 2));
        Set(game, "_firstImagePrefab", Card("image1", -3, -2));
        Set(game, "_secondImagePrefab", Card("image2", 3, -2));
    }
}
