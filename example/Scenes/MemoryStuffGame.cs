/*
 * Builds a two-grid memory scene. The picture names are doubled into lower and upper case entries,
 * and a local helper fills each grid with covered, clickable cards. The Game object then gets its
 * clips, effects and both grids, with the second grid starting inactive.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Memory over two grids: each picture pairs with its written word (ball, BALL).
    /// </summary>
    [Scene]
    public static void MemoryStuffGame()
    {
        string[] pictures = { "ball", "doll", "kite", "car", "bike", "drum", "robot" };
        // Interleaves each name with its capitals: i = 1 gives stuff[2] = "doll" and stuff[3] =
        // "DOLL", so an even index is a picture and the next odd index is its word.
        var stuff = new string[pictures.Length * 2];
        for (int i = 0; i < pictures.Length; i++)
        {
            stuff[2 * i] = pictures[i];
            stuff[2 * i + 1] = pictures[i].ToUpper();
        }
        GridRep Grid(string name, int rows, int cols, int first, float y)
        {
            var grid = Obj(name, null, 0, y).AddComponent<GridRep>();
            grid.rows = rows;
            grid.cols = cols;
            for (int i = 0; i < rows * cols; i++)
            {
                // Cards are numbered from first, so grid1 holds card1 to card6 and grid2 holds
                // card7 to card14. They are placed at x = -6 + 3·(i % cols) and y = -3·(i / cols);
                // with cols 3, i = 4 lands at (-3, -3).
                GameObject card = Obj("card" + (first + i), grid.transform, -6 + 3 * (i % cols), -3 * (i / cols));
                card.AddComponent<BoxCollider2D>();
                var button = card.AddComponent<ClickableStuffButton>();
                Set(button, "_stuffSequence", Sequence("stuff", stuff, card.transform));
                SpriteRenderer cover = Picture(Obj("cover", card.transform), "cover");
                // Order 1 draws the cover above sprites of a lower order in the same layer.
                cover.sortingOrder = 1;
                Set(button, "_overObject", cover.gameObject);
            }
            return grid;
        }
        var game = Obj("Game").AddComponent<MemoryStuffGame>();
        Set(game, "_starsEffect", Effect());
        Set(game, "_goodFXClip", Clip("good", 0.5f));
        Set(game, "_badFXClip", Clip("bad", 0.5f));
        Set(game, "_clips", Clips(pictures));
        // A 2×4 grid of 8 cards against grid1's 2×3 of 6, built but deactivated before both are
        // handed to the game.
        GridRep second = Grid("grid2", 2, 4, 7, 1.5f);
        second.gameObject.SetActive(false);
        Set(game, "_grids", new[] { Grid("grid1", 2, 3, 1, 1.5f), second });
    }
}
