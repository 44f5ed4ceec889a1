using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// A voice names a part of the robot; the player clicks the button that shows it. One button
    /// fewer than parts: only one of parts 0 and 1 (eye, eyes) is ever asked.
    /// </summary>
    [Scene]
    public static void TheSuperRobot()
    {
        string[] parts = { "eye", "eyes", "head", "body", "arms", "legs" };
        var game = Obj("Game").AddComponent<TheSuperRobot>();
        game.lifeHUD = Lives();
        game._clips = Clips(parts);
        game._goodFXClip = Clip("good", 0.5f);
        game._badFXClip = Clip("bad", 0.5f);
        game.goodEffect = Effect();
        game.relistenButton = Button("relisten", null, 0, -4);
        Transform robot = Obj("robot", null, 0, 2).transform;
        game.bodyPartRenderers = parts.Select(p => Picture(Obj(p, robot), p)).ToArray();
        game.buttons = Enumerable.Range(1, parts.Length - 1).Select(i => Sequence("button" + i, parts, null, true, 2 * i - 6, -2)).ToArray();
    }
}
