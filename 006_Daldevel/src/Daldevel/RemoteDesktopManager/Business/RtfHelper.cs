/*
 * Converts between RTF and plain text using the Itenso RTF parser. ToText parses the input into a
 * group tree with ParseRtf and hands it to ConvertToText; input the parser rejects as malformed
 * RTF is taken to be plain text already and returned unchanged. ToRtf goes the other way, escaping
 * text so it can sit inside an RTF body, without adding any document header.
 */
using System;
using System.Linq;
using System.Text;
using Daldevel.RemoteDesktopManager.Managers;
using Itenso.Rtf;
using Itenso.Rtf.Converter.Text;
using Itenso.Rtf.Interpreter;
using Itenso.Rtf.Parser;
using Itenso.Rtf.Support;

namespace Daldevel.RemoteDesktopManager.Business
{
    public static class RtfHelper
    {
        public static string ToText(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
                return string.Empty;

            IRtfGroup rtfStructure = ParseRtf(rtf, out var isPlainText);
            // Set only for RtfStructureException; other parse errors give a null tree, which
            // ConvertToText turns into an empty string.
            if (isPlainText)
                return rtf;

            return ConvertToText(rtfStructure);
        }

        public static string ToRtf(string input)
        {
            StringBuilder rtfBuilder = new StringBuilder(input);

            // Backslashes must be doubled before braces are escaped, otherwise the backslashes
            // added in front of braces would be doubled too.
            rtfBuilder.Replace(@"\", @"\\");
            rtfBuilder.Replace(@"{", @"\{");
            rtfBuilder.Replace(@"}", @"\}");

            StringBuilder sb = new StringBuilder();

            string rtfString = rtfBuilder.ToString();

            for (int i = 0; i < rtfString.Length; i++)
            {
                char c = rtfString[i];
                
                if (c <= 0x7f)
                {
                    sb.Append(c);
                    continue;
                }

                sb.Append(@"\u" + Convert.ToUInt32(c) + "?");
            }

            return sb.ToString();
        }

        private static string ConvertToText(IRtfGroup rtfStructure)
        {
            if (rtfStructure is null)
            {
                return string.Empty;
            }

            try
            {
                RtfTextConvertSettings settings = new RtfTextConvertSettings();
                // Hidden text is left out of the result; a conversion failure is logged and yields
                // null rather than an empty string.
                settings.IsShowHiddenText = false;
                RtfTextConverter converter = new RtfTextConverter(settings);
                RtfInterpreterTool.Interpret(rtfStructure, converter);

                return converter.PlainText;
            }
            catch (Exception e)
            {
                LogManager.LogDebug(e);
            }

            return null;
        }

        private static IRtfGroup ParseRtf(string rtf, out bool isPlainText)
        {
            IRtfGroup rtfStructure;

            try
            {
                RtfParserListenerStructureBuilder structureBuilder = new RtfParserListenerStructureBuilder();
                RtfParser parser = new RtfParser(structureBuilder) { IgnoreContentAfterRootGroup = true };

                if (!string.IsNullOrEmpty(rtf))
                {
                    RtfSource source = new RtfSource(rtf);
                    parser.Parse(source);
                }

                rtfStructure = structureBuilder.StructureRoot;
            }
            catch (RtfStructureException)
            {
                isPlainText = true;
                return null;
            }
            catch (Exception e)
            {
                LogManager.LogDebug(e);
                isPlainText = false;
                return null;
            }

            isPlainText = false;
            return rtfStructure;
        }
    }
}
