/*
 * Each test builds a one-screen interface with ParseHandler; its single button raises a click
 * event bound to a handler holding the actions under test. The test fires it with Run and reads
 * variables back through the static Front. The class sits in one xUnit collection, and each test
 * prefixes its screen, handler and variable names. A failing action surfaces from the click as
 * ExecutionException.
 */
using System;
using Pinicola.Activity;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// Each family of actions, parsed from a small interface and run by a click on a button whose
    /// click event the handler takes.
    /// </summary>
    [Collection("Front end")]
    public class ActionTests
    {
        /// <summary>
        /// otherHandlers is placed after the run handler inside EventHandlers, and holds the
        /// handlers that the actions reach with Call.
        /// </summary>
        private static void ParseHandler(string prefix, string variables, string actions, string otherHandlers)
        {
            Front.Parse("<Interface firstScreen='" + prefix + "' width='100' height='100'>" + variables +
                "<Screen name='" + prefix + "'><Button name='" + prefix + "_go' x='0' y='0' width='10' height='10'>" +
                "<ClickEvent name='" + prefix + "_click' /></Button></Screen>" +
                "<EventHandlers><Handler name='" + prefix + "_run' event='" + prefix + "_click'>" + actions + "</Handler>" +
                otherHandlers + "</EventHandlers></Interface>");
        }

        private static void Run(string prefix)
        {
            // The point (5, 5) lies inside the 10 by 10 button placed at the origin.
            Front.Click(prefix, 5, 5);
        }

        [Fact]
        public void SetAndAddChangeVariablesByTheirTypes()
        {
            // sa_name holds the text sa_int, so Set on ${sa_name} writes 40 to sa_int. Add then
            // raises it to 42 as a number and appends 42 to the string a. Percent takes 5 percent
            // of 200, leaving 10.
            ParseHandler("sa",
                "<Variable name='sa_int' type='int' initialValue='1' /><Variable name='sa_text' type='string' initialValue='a' />" +
                "<Variable name='sa_dec' type='decimal' initialValue='0' /><Variable name='sa_name' type='string' initialValue='sa_int' />",
                "<Set variable='${sa_name}' value='40' /><Add variable='sa_int' value='2' /><Add variable='sa_text' value='${sa_int}' />" +
                "<Set variable='sa_dec' value='200' /><Percent variable='sa_dec' value='5' />", "");
            Run("sa");
            Assert.Equal("42", Front.Value("sa_int"));
            Assert.Equal("a42", Front.Value("sa_text"));
            Assert.Equal(10m, decimal.Parse(Front.Value("sa_dec")));
        }

        [Fact]
        public void CompareAndIfChooseTheBranchByStringAndNumberConditions()
        {
            // The number has ten digits and starts with 9, so Compare stores true. The four Ifs
            // then log + for that result, - for 150 >= 200, - for a condition that is not an
            // expression, and + for 150>=150 written without spaces.
            ParseHandler("ci",
                "<Variable name='ci_number' type='string' initialValue='9161234567' /><Variable name='ci_ok' type='string' initialValue='' />" +
                "<Variable name='ci_sum' type='int' initialValue='150' /><Variable name='ci_log' type='string' initialValue='' />",
                "<Compare template='^9\\d{9}$' value='${ci_number}' variable='ci_ok' />" +
                "<If condition=\"'${ci_ok}' = 'true'\"><True><Call handler='ci_yes' /></True><False><Call handler='ci_no' /></False></If>" +
                "<If condition='${ci_sum} &gt;= 200'><True><Call handler='ci_yes' /></True><False><Call handler='ci_no' /></False></If>" +
                "<If condition='no condition'><True><Call handler='ci_yes' /></True><False><Call handler='ci_no' /></False></If>" +
                "<If condition='${ci_sum}&gt;=150'><True><Call handler='ci_yes' /></True><False><Call handler='ci_no' /></False></If>",
                "<Handler name='ci_yes'><Add variable='ci_log' value='+' /></Handler><Handler name='ci_no'><Add variable='ci_log' value='-' /></Handler>");
            Run("ci");
            Assert.Equal("true", Front.Value("ci_ok"));
            Assert.Equal("+--+", Front.Value("ci_log"));

            // An unbalanced parenthesis is not a valid pattern, so Compare fails with
            // ExecutionException.
            ParseHandler("cb", "", "<Compare template='(' value='x' variable='ci_ok' />", "");
            Assert.Throws<ExecutionException>(delegate { Run("cb"); });
        }

        [Fact]
        public void CallRunsTheHandlerNamedAfterTokensAndRefusesAnUnknownOne()
        {
            // The handler name comes from the token, so Call runs ca_second.
            ParseHandler("ca",
                "<Variable name='ca_target' type='string' initialValue='ca_second' /><Variable name='ca_log' type='string' initialValue='' />",
                "<Call handler='${ca_target}' />",
                "<Handler name='ca_second'><Set variable='ca_log' value='called' /></Handler>");
            Run("ca");
            Assert.Equal("called", Front.Value("ca_log"));

            ParseHandler("cu", "", "<Call handler='cu_missing' />", "");
            Assert.Throws<ExecutionException>(delegate { Run("cu"); });
        }

        [Fact]
        public void FormatStringMasksTextAndFormatsNumbers()
        {
            // Here value names the variable directly rather than through a ${} token. The mask
            // takes the seven digits 9161234 and stops when they run out, giving (916) 123-4. The
            // template 000 pads 7 to 007.
            ParseHandler("fs",
                "<Variable name='fs_phone' type='string' initialValue='9161234' /><Variable name='fs_sum' type='int' initialValue='7' />" +
                "<Variable name='fs_text' type='string' initialValue='' /><Variable name='fs_padded' type='string' initialValue='' />",
                "<FormatString variable='fs_text' template='(###) ###-##-##' value='fs_phone' />" +
                "<FormatString variable='fs_padded' template='000' value='fs_sum' />", "");
            Run("fs");
            Assert.Equal("(916) 123-4", Front.Value("fs_text"));
            Assert.Equal("007", Front.Value("fs_padded"));
        }

        [Fact]
        public void ParseFillsTheVariablesOfNamedGroupsOnly()
        {
            // The groups (code) and (text) have no names and fill nothing. pa_code gets 15 and
            // pa_text gets paid.
            ParseHandler("pa",
                "<Variable name='pa_reply' type='string' initialValue='code=15;text=paid' />" +
                "<Variable name='pa_code' type='int' initialValue='0' /><Variable name='pa_text' type='string' initialValue='' />",
                "<Parse template='(code)=(?&lt;pa_code&gt;\\d+);(text)=(?&lt;pa_text&gt;\\w+)' value='${pa_reply}' />", "");
            Run("pa");
            Assert.Equal("15", Front.Value("pa_code"));
            Assert.Equal("paid", Front.Value("pa_text"));

            // A named group that has no matching variable makes Parse fail.
            ParseHandler("pu", "<Variable name='pu_reply' type='string' initialValue='7' />",
                "<Parse template='(?&lt;pu_missing&gt;\\d)' value='${pu_reply}' />", "");
            Assert.Throws<ExecutionException>(delegate { Run("pu"); });
        }

        [Fact]
        public void GenKeyPutsANewKeyOfTheGivenLength()
        {
            // The length is read from a token holding 12. Two runs give different keys, and a
            // length of many fails.
            ParseHandler("gk",
                "<Variable name='gk_key' type='string' initialValue='' /><Variable name='gk_length' type='string' initialValue='12' />",
                "<GenKey variable='gk_key' length='${gk_length}' />", "");
            Run("gk");
            string first = Front.Value("gk_key");
            Assert.Equal(12, first.Length);
            Run("gk");
            Assert.NotEqual(first, Front.Value("gk_key"));

            ParseHandler("gb", "<Variable name='gb_key' type='string' initialValue='' />", "<GenKey variable='gb_key' length='many' />", "");
            Assert.Throws<ExecutionException>(delegate { Run("gb"); });
        }
    }
}
