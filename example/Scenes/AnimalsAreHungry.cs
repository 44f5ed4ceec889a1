using System.Linq;

public static partial class Scenes
{
    /// <summary>
    /// The image shows a hungry animal; the player clicks the button that shows the same animal.
    /// The image takes no clicks in the game; its collider only lets `look` show it. _clips: one
    /// voice per image child, in order, then the instruction.
    /// </summary>
    [Scene]
    public static void AnimalsAreHungry()
    {
        string[] animals = { "rabbit", "monkey", "dog", "cat", "cow", "mouse" };
        var game = Obj("Game").AddComponent<AnimalsAreHungry>();
        game.lifeHUD = Lives();
        game._clips = Clips(animals.Append("feed-the-animals").ToArray());
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.text = Obj("text", null, 0, 4).transform;
        Picture(game.text.gameObject, "the-animal-is-hungry");
        game.buttons = new[]
        {
            Sequence("button1", animals, null, true, -4, -3),
            Sequence("button2", animals, null, true, 0, -3),
            Sequence("button3", animals, null, true, 4, -3)
        };
        game.image = Sequence("image", animals, null, true, 0, 1);
    }
}
