/*
 * Builds the scarecrow scene. Five garments are made in two forms, a hidden worn copy under the
 * scarecrow and a clickable button, linked by index. Three colour tubes and a check button are
 * added. The Game object then receives the clips, the scarecrow and every array.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The player dresses the scarecrow (head, neck and body at least), colours each garment with
    /// a tube, then clicks the check button.
    /// </summary>
    [Scene]
    public static void ScarecrowGame()
    {
        var scarecrow = Obj("scarecrow").AddComponent<Scarecrow>();
        Picture(scarecrow.gameObject, "scarecrow");
        // types and names pair by index: hat HEAD, scarf NECK, shirt BODY, overalls BODY_FULL,
        // boots FOOT.
        var types = new[] { ClotheType.HEAD, ClotheType.NECK, ClotheType.BODY, ClotheType.BODY_FULL, ClotheType.FOOT };
        string[] names = { "hat", "scarf", "shirt", "overalls", "boots" };
        var clothes = new Clothe[names.Length];
        var clickables = new ClickableScarecrowClothe[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // A worn garment is tinted through its first child's sprite, which shows in look.
            GameObject worn = Obj("worn_" + names[i], scarecrow.transform);
            // The collider goes on the inner sprite object, not on the worn parent.
            Picture(Obj("worn_" + names[i], worn.transform), names[i]).gameObject.AddComponent<BoxCollider2D>();
            // Every worn garment starts hidden.
            worn.SetActive(false);
            clothes[i] = Set(worn.AddComponent<Clothe>(), "_clotheType", types[i]);
            // Buttons stack at x = 4 with y = 3 - 1.5i, giving 3, 1.5, 0, -1.5 and -3.
            clickables[i] = Button(names[i], null, 4, 3 - i * 1.5f).AddComponent<ClickableScarecrowClothe>();
            clickables[i].ClotheType = types[i];
            // Each button keeps a reference to the worn Clothe at the same index.
            Set(clickables[i], "_scarecrowClotheRef", clothes[i]);
        }
        // Pure red, blue and yellow, placed at x = -3, -1 and 1 along y = -4.
        var tubes = new[]
        {
            Set(Button("red", null, -3, -4).AddComponent<ColorTube>(), "_color", new Color(1, 0, 0)),
            Set(Button("blue", null, -1, -4).AddComponent<ColorTube>(), "_color", new Color(0, 0, 1)),
            Set(Button("yellow", null, 1, -4).AddComponent<ColorTube>(), "_color", new Color(1, 1, 0))
        };
        var game = Obj("Game").AddComponent<ScarecrowGame>();
        Set(game, "_clickFX", Clip("click", 0.5f));
        Set(game, "_goodFX", Clip("good", 0.5f));
        Set(game, "_scarecrow", scarecrow);
        Set(game, "_checkButton", Button("check", null, 4, -4));
        Set(game, "_tubeColors", tubes);
        Set(game, "_scarecrowClothes", clothes);
        Set(game, "_clickableClothes", clickables);
    }
}
