/*
 * Methods marked with the ConsoleCommand attribute, each tagged with a help text and a category.
 * Commands that return a string hand that text back as their result. The others act on the Console
 * singleton: they toggle its visibility, clear its output, open watch windows or flip Unity log
 * forwarding. Help walks the command table and builds a category-grouped listing, which
 * HelpWatchWindow also reuses.
 */
using System;
using System.Text;
using UnityEngine;

    public static class DefaultConsoleCommands {
        [ConsoleCommand("Closes the Console", ConsoleCommandCategory.General)]
        public static void Close()
        {
            Console.Visible = false;
        }

        [ConsoleCommand("Clears the Output Log", ConsoleCommandCategory.General)]
        public static void Clear()
        {
            Console.Instance.ClearOutput();
        }

        [ConsoleCommand("Prints out a Debug Log message for Testing Purposes", ConsoleCommandCategory.General)]
        public static void Log(string Text)
        {
            Debug.LogWarning(Text);
        }

        [ConsoleCommand("Prints out a Debug Log message for Testing Purposes in a different Window", ConsoleCommandCategory.Window)]
        public static void LogWindow(string Text)
        {
            Console.Instance.AddWindow(new ConsoleWatchWindow(new Rect(50, 250, 200, 150), false));
        }

        [ConsoleCommand("Shows the current FPS", ConsoleCommandCategory.Window)]
        public static void FPS()
        {
            // Opens the FPS window minimized, placed at (50, 250) with a size of 360 by 270
            // pixels.
            Console.Instance.AddWindow(new FPSWatchWindow(new Rect(50, 250, 360, 270), true));
        }

        [ConsoleCommand("Prints System Info", ConsoleCommandCategory.System)]
        public static string SystemInfo()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("Unity Ver: {0}\n", Application.unityVersion);
            sb.AppendFormat("Platform: {0} Language: {1}\n", Application.platform, Application.systemLanguage);
            sb.AppendFormat("Screen:({0},{1}) DPI:{2} Target:{3}fps\n", Screen.width, Screen.height, Screen.dpi, Application.targetFrameRate);
            sb.AppendFormat("Level: {0} ({1} of {2})\n", Application.loadedLevelName, Application.loadedLevel, Application.levelCount);
            // Looks up the quality name by using the current quality level as an index into the
            // names array.
            sb.AppendFormat("Quality: {0}\n", QualitySettings.names[QualitySettings.GetQualityLevel()]);
            sb.AppendLine();
            sb.AppendFormat("Data Path: {0}\n", Application.dataPath);
            sb.AppendFormat("Cache Path: {0}\n", Application.temporaryCachePath);
            sb.AppendFormat("Persistent Path: {0}\n", Application.persistentDataPath);
            sb.AppendFormat("Streaming Path: {0}\n", Application.streamingAssetsPath);
            return sb.ToString();
        }

        [ConsoleCommand("Lists all Commands in a seperate Window", ConsoleCommandCategory.Help)]
        public static void HelpWindow()
        {
            Console.Instance.AddWindow(new HelpWatchWindow(new Rect(50, 250, 600, 250), false));
        }

        [ConsoleCommand("Lists all Commands", ConsoleCommandCategory.Help)]
        public static string Help()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("::Command List::");

            // Copies the command table values, so the listing walks a snapshot in the dictionary's
            // value order.
            var all = Console.Instance.commandDic.Values.ToBetterList();
            // Holds the commands already printed; an entry equal to one in here is skipped, so a
            // command stored under several keys prints once.
            var seen = new BetterList<ConsoleCommand>();

            // Starting at Misc means that Misc commands at the front get no heading. A heading is
            // printed each time the category differs from the previous entry, so a category split
            // across the order gets repeated headings.
            ConsoleCommandCategory lastCat = ConsoleCommandCategory.Misc;

            for (int i = 0, imax = all.size; i < imax; ++i)
            {
                var cc = all[i];

                if (seen.Contains(cc))
                {
                    continue;
                }
                seen.Add(cc);

                if (cc.Category != lastCat)
                {
                    lastCat = cc.Category;
                    sb.AppendFormat("\n <b>::{0}::</b>\n", lastCat);
                }
                
                // Prints one line for each non-empty name, so a command with both a full and a
                // short form appears twice, once per name.
                if (!String.IsNullOrEmpty(cc.FullCommand))
                    sb.AppendLine("   " + cc.GetDefaultHelpCommand(cc.FullCommand));

                if (!String.IsNullOrEmpty(cc.ShortCommand))
                    sb.AppendLine("   " + cc.GetDefaultHelpCommand(cc.ShortCommand));

            }



            return sb.ToString();
        }

        [ConsoleCommand("Enables/Disables forwarding of Debug Log Messages to the Console", ConsoleCommandCategory.System)]
        public static void ToggleLogging() {
            Console.ForwardUnityConsole = !Console.ForwardUnityConsole;
        }

    }
