// The start: does the engine's part. It builds the first scene, then plays the typed commands.
using System;
using UnityEngine;

Scenes.Register();
Host.LoadScene(args.Length > 0 ? args[0] : "MainMenuLevelSG_ENG");
Commands.Run(Console.In);
