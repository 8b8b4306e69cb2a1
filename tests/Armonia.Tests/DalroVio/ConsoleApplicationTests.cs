using DalroVio;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    // ConsoleApplication admits one instance per process, so every test here shares it.
    public class ConsoleApplicationTests
    {
        private static readonly ConsoleApplication m_app = new ConsoleApplication();

        [Fact]
        public void Run_DispatchesTypedCommandsByKeyAndAlias_AndQuitEndsWithExitCode()
        {
            var calls = new List<string>();
            m_app.AddConsoleCommand("run.add", new ConsoleCommand("Add", "adds", (a, p) => calls.Add(string.Join("|", p))), "run.plus");
            m_app.AddConsoleCommand("run.quit", ConsoleCommand.Quit, "run.q");
            string[] startupArgs = null;
            m_app.Startup += (s, e) => startupArgs = e.Args;
            m_app.Exit += (s, e) => e.ExitCode += 40;

            var output = new StringWriter();
            var (oldIn, oldOut) = (Console.In, Console.Out);
            Console.SetIn(new StringReader("run.plus 1 2\nrun.add\nrun.nope x\nrun.q\n"));
            Console.SetOut(output);
            int exitCode;
            try { exitCode = m_app.Run("--cfg"); }
            finally { Console.SetIn(oldIn); Console.SetOut(oldOut); }

            Assert.Equal(new[] { "--cfg" }, startupArgs);
            Assert.Equal(new[] { "1|2", "" }, calls);
            Assert.Contains("Unknown command 'run.nope' [x]", output.ToString());
            Assert.Equal(40, exitCode);
        }

        [Fact]
        public void Aliases_ResolveToTheCommandKey_AndGoAwayWithIt()
        {
            var command = new ConsoleCommand("Cfg", "config", (a, p) => { });
            m_app.AddConsoleCommand("cfg.config", command, "cfg.c", "cfg.conf");

            Assert.Equal("cfg.config", m_app.GetCommandKey("cfg.c"));
            Assert.Equal(new[] { "cfg.c", "cfg.conf" }, m_app.GetCommandAliases("cfg.config"));
            Assert.Throws<ArgumentException>(() => m_app.AddConsoleCommand("cfg.other", command, "cfg.c"));

            Assert.True(m_app.RemoveConsoleCommand("cfg.conf"));
            Assert.False(m_app.CommandsRegister.ContainsKey("cfg.config"));
            Assert.Equal("cfg.c", m_app.GetCommandKey("cfg.c"));
        }
    }
}
