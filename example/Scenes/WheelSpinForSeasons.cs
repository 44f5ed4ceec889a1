using System.Linq;

public static partial class Scenes
{
    /// <summary>
    /// A spin lands on one of eight pictures, two for each season; its name is spoken and the
    /// player clicks its season.
    /// </summary>
    [Scene]
    public static void WheelSpinForSeasons()
    {
        string[] pictures = { "snowman", "sledge", "flowers", "nest", "beach", "icecream", "leaves", "pumpkin" };
        string[] seasons = { "winter", "spring", "summer", "autumn" };
        var game = Obj("Game").AddComponent<WheelSpinForSeasons>();
        game.lifeHUD = Lives();
        game.imagesClips = Clips(pictures);
        game.seasonClips = Clips(seasons);
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.ease = DG.Tweening.Ease.OutQuad;
        game.wheel = Button("wheel", null, -3, 0);
        game.imagesOnWheel = pictures.Select((p, i) => Sequence("slot" + (i + 1), pictures, game.wheel.transform, false, i % 2, i / 2)).ToArray();
        game.seasons = seasons.Select((s, i) => Button(s, null, 4, 3 - 2 * i)).ToArray();
        game.goodSeasonIndexes = new[] { 0, 0, 1, 1, 2, 2, 3, 3 };
        game.relistenButton = Button("relisten", null, 0, -4);
    }
}
