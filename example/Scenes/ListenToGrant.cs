public static partial class Scenes
{
    /// <summary>
    /// A child asks, Grant answers with a thing's name (clip "kite"); the player clicks the image
    /// that shows it. One child, one child clip and one Grant clip per picture.
    /// </summary>
    [Scene]
    public static void ListenToGrant()
    {
        string[] pictures = { "ball", "kite", "bike", "doll", "car", "train" };
        var game = Obj("Game").AddComponent<ListenToGrant>();
        game.lifeHUD = Lives();
        game.childClips = Clips("what-is-it", "what-is-it", "what-is-it", "what-is-it", "what-is-it", "what-is-it");
        game.grantClips = Clips(pictures);
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.relistenButton = Button("relisten", null, 0, -4);
        game.children = Sequence("children", new[] { "Tom", "Ann", "Sam", "Lily", "Ben", "Mia" }, null, false, -6, 2);
        game.images = new[]
        {
            Sequence("image1", pictures, null, true, -4, 0),
            Sequence("image2", pictures, null, true, 0, 0),
            Sequence("image3", pictures, null, true, 4, 0)
        };
    }
}
