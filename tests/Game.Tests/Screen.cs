using System.IO;
using Player;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// What the job tests share: a click once its object is shown, and the server's data files and other answers.
    /// </summary>
    internal static class Screen
    {
        /// <summary>Clicks PATH once it is shown and has settled.</summary>
        public static void Click(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 3000, 10) != null, "shown: " + path);
            session.Click(path);
        }

        /// <summary>The text of the label at PATH once it is shown.</summary>
        public static string Label(PlayerSession session, string path)
        {
            UnityEngine.GameObject go = session.WaitFor(path, 600, 10);
            Assert.True(go != null, "shown: " + path);
            return go.GetComponent<UILabel>().text;
        }

        /// <summary>The JSON of a file of stubs/GameServer/answers.</summary>
        public static string Answer(string file)
        {
            return File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "answers", file));
        }

        /// <summary>The JSON of the page data file stubs/GameServer/pages/DIR/FILE.</summary>
        public static string Page(string dir, string file)
        {
            return File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "pages", dir, file));
        }
    }
}
