using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Animals hide in the picture and a sheet lists their names; the player clicks each one.
    /// </summary>
    [Scene]
    public static void HiddenAnimals()
    {
        // Every hiding place and every line of the sheet holds all animals, named alike, in the
        // clips' order: more places and animals than lines.
        string[] animals = { "owl", "fox", "frog", "mouse", "snake", "rabbit" };
        string[] places = { "tree", "bush", "pond", "barn", "fence", "rock" };
        var game = Obj("Game").AddComponent<HiddenAnimals>();
        game.animalClips = Clips(animals);
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.animals = places.Select((place, i) => Sequence(place, animals, null, true, i % 3 * 3 - 6, i / 3 * 3 - 2)).ToArray();
        game.paper = Obj("paper", null, 6, 0).transform;
        game.texts = Enumerable.Range(0, 4).Select(i => Sequence("line" + (i + 1), animals, game.paper, false, 0, 1.5f - i)).ToArray();
    }
}
