/*
 * Runs each line of the script file named by args[0] on one scene.
 */
using System.IO;

var scene = GameScene.Load();
foreach (var line in File.ReadAllLines(args[0]))
{
    scene.Run(line);
}
