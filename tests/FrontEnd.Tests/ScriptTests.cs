/*
 * Runs JScript through JScriptAdapter: it gives the script global objects and source code,
 * compiles it and runs it. The first test checks that the script can create variables, read the
 * parsed interface and reach .NET through importNamespace, and that the handlers it adds fire on
 * clicks. The second captures log4net output in memory to check how a compile error is reported.
 */
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Pinicola.Scripting;
using Xunit;

namespace FrontEnd.Tests
{
    [Collection("Front end")]
    public class ScriptTests
    {
        [Fact]
        public void ScriptUsesTheGlobalObjectsAndItsHandlersRunOnEvents()
        {
            Front.Parse(@"<Interface firstScreen='js_screen' width='100' height='100'>
                <Screen name='js_screen'><Button name='js_go' x='0' y='0' width='10' height='10'><ClickEvent name='js_click' /></Button></Screen>
              </Interface>");
            // Globals and sources are added before Compile, and Run follows Compile.
            JScriptAdapter adapter = new JScriptAdapter("Tests.Script");
            adapter.AddAssemblyReference("mscorlib.dll");
            adapter.AddGlobalObject("Quavovel", new Pinicola.Scripting.Quavovel());
            adapter.AddGlobalObject("Interface", new Interface());
            adapter.AddSourceCode("globals.js",
                "Quavovel.Variables.CreateString('js_text', 'a');\n" +
                "Quavovel.Variables.CreateInteger('js_count', 0);\n" +
                "Quavovel.Variables['js_text'] = Interface.Screens['js_screen'].Name + importNamespace('System').Math.Abs(-2);\n" +
                "Quavovel.AddHandler('js_handler', 'js_click', function () { Quavovel.Variables['js_count'] = Quavovel.Variables['js_count'] + 1; });\n");
            adapter.Compile();
            adapter.Run();

            // The screen's name joined with Math.Abs(-2) gives "js_screen2".
            Assert.Equal("js_screen2", Front.Value("js_text"));
            Front.Click("js_screen", 5, 5);
            Front.Click("js_screen", 5, 5);
            // Each of the two clicks runs the handler once, so the count goes from 0 to 2.
            Assert.Equal("2", Front.Value("js_count"));
        }

        [Fact]
        public void CompileErrorIsLoggedWithItsSourceAndLineAndTheScriptDoesNotRun()
        {
            MemoryAppender appender = new MemoryAppender();
            // Routes log4net to the in-memory appender so that the logged events can be inspected
            // afterwards.
            BasicConfigurator.Configure(appender);
            JScriptAdapter adapter = new JScriptAdapter("Tests.Broken");
            adapter.AddSourceCode("broken.js", "var good = 1;\nvar bad = ;\n");

            // Compile itself does not throw; the failure surfaces when Run throws
            // JScriptException.
            adapter.Compile();
            Assert.Throws<JScriptException>(delegate { adapter.Run(); });

            bool logged = false;
            foreach (LoggingEvent e in appender.GetEvents())
                logged |= e.Level == Level.Error && e.RenderedMessage.Contains("broken.js(2)");
            Assert.True(logged);
        }
    }
}
