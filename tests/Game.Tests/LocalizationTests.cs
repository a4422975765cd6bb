// Tests for the en-gb localisation table: it loads through the project's own loader and covers every literal key in src/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using HyperSentinel.Localization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void LoadsTableAndFallsBackForUnknownKey()
        {
            // Each test resets the host and loads the table itself, so the locale and its values
            // come from a fresh start.
            UnityHost.Reset();
            SceneUtils.LoadLocalizations();
            LocalizationManager lm = LocalizationManager.Instance;

            Assert.Equal("en-gb", lm.CurrentLocale);
            Assert.Equal("game paused", lm.Value("gamepaused"));
            Assert.Equal("level complete", lm.Value("LevelComplete"));
            // An unknown key comes back wrapped in exclamation marks; the next test uses that form
            // to spot keys missing from the table.
            Assert.Equal("!no-such-key!", lm.Value("no-such-key"));
        }

        [Fact]
        public void EveryLiteralKeyInSourceIsInTable()
        {
            UnityHost.Reset();
            SceneUtils.LoadLocalizations();
            // The pattern captures only a string literal passed as the first argument of a call
            // named Value; keys built at run time are not found.
            Regex literal = new Regex("\\bValue\\s*\\(\\s*\"([^\"]*)\"");

            List<string> keys = Directory.GetFiles(SourceDir(), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => literal.Matches(File.ReadAllText(f)).Select(m => m.Groups[1].Value.ToLowerInvariant()))
                .Distinct().ToList();
            List<string> missing = keys.Where(k => LocalizationManager.Instance.Value(k) == "!" + k + "!").ToList();

            // Requiring more than 100 keys stops the test from passing with an empty missing list
            // when the search finds no sources at all.
            Assert.True(keys.Count > 100, "found only " + keys.Count + " literal keys");
            Assert.Empty(missing);
        }

        // The folder holding Game.sln, found from the test's output folder or, when the build
        // output lives elsewhere, from this file's own path.
        static string SourceDir([CallerFilePath] string thisFile = "")
        {
            // The search starts from the build output folder first, then from the compile-time
            // folder of this source file.
            foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(thisFile) })
            {
                // Each start is walked up parent by parent, stopping at the root, where Parent is
                // null.
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (File.Exists(Path.Combine(d.FullName, "Game.sln")))
                        return Path.Combine(d.FullName, "src");
                }
            }
            // The message names only the base directory, although both starting points were
            // searched.
            throw new DirectoryNotFoundException("Game.sln not found above " + AppContext.BaseDirectory);
        }
    }
}
