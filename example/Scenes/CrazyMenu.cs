using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The player picks two foods and inserts them as a menu line: "pizza with soup".
    /// </summary>
    [Scene]
    public static void CrazyMenu()
    {
        string[] foods = { "pizza", "soup", "salad", "cake", "fish", "rice" };
        var game = Obj("Game").AddComponent<CrazyMenu>();
        // Seven clips: the six foods in the order of foods, then "with".
        game.foodClips = Clips("pizza", "soup", "salad", "cake", "fish", "rice", "with");
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.insertButton = Button("insert", null, 0, -4);
        game.images = new ObjectSequence[4];
        for (int i = 0; i < 4; i++)
        {
            // Four images at x -6, -2, 2 and 6, each holding all six foods in the same order.
            game.images[i] = Sequence("image" + (i + 1), foods, null, true, -6 + 4 * i, 0);
            // Each food's first child is its selection marker, hidden until picked.
            foreach (GameObject food in game.images[i].children)
            {
                GameObject marker = Obj("marker", food.transform);
                Picture(marker, "selected");
                marker.SetActive(false);
            }
        }
        game.leftMenuItems = new ObjectSequence[3];
        game.withMenuItems = new SpriteRenderer[3];
        game.rightMenuItems = new ObjectSequence[3];
        // Three menu lines at y 4, 3 and 2. Each has the left food at x 6, "with" at x 7 and the
        // right food at x 8.
        for (int i = 0; i < 3; i++)
        {
            game.leftMenuItems[i] = Sequence("left" + (i + 1), foods, null, false, 6, 4 - i);
            game.withMenuItems[i] = Picture(Obj("with" + (i + 1), null, 7, 4 - i), "with");
            game.rightMenuItems[i] = Sequence("right" + (i + 1), foods, null, false, 8, 4 - i);
        }
    }
}
