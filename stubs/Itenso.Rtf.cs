// Stand-in for Itenso.Rtf (the RTF parser and text converter; not served by NuGet): a small working converter.
// The parser reads RTF into groups of control words and text (text outside a root group is a structure error);
// the interpreter writes the text of a document, skips the header tables, destinations and hidden text, and turns
// \par, \line and \tab into line breaks and tabs. Only the members that the app calls.
using System.Text;
using Itenso.Rtf.Converter.Text;

namespace Itenso.Rtf
{
	public interface IRtfElement
	{
	}

	public interface IRtfGroup : IRtfElement
	{
		List<IRtfElement> Contents { get; }
	}

	public class RtfStructureException : Exception
	{
		public RtfStructureException(string message) : base(message)
		{
		}
	}
}

namespace Itenso.Rtf.Model
{
	public class RtfGroup : IRtfGroup
	{
		public List<IRtfElement> Contents { get; } = new();
	}

	public class RtfTag : IRtfElement
	{
		public string Name;
		public int? Value;
	}

	public class RtfText : IRtfElement
	{
		public string Text;
	}
}

namespace Itenso.Rtf.Support
{
	public class RtfSource
	{
		public RtfSource(string rtf)
		{
			Text = rtf;
		}

		public string Text { get; }
	}
}

namespace Itenso.Rtf.Parser
{
	using Itenso.Rtf.Model;
	using Itenso.Rtf.Support;

	public class RtfParserListenerStructureBuilder
	{
		public IRtfGroup StructureRoot { get; internal set; }
	}

	public class RtfParser
	{
		private readonly RtfParserListenerStructureBuilder builder;

		public RtfParser(RtfParserListenerStructureBuilder builder)
		{
			this.builder = builder;
		}

		public bool IgnoreContentAfterRootGroup { get; set; }

		public void Parse(RtfSource source)
		{
			string rtf = source.Text.TrimStart();
			if (!rtf.StartsWith('{'))
				throw new RtfStructureException("missing opening brace");

			var groups = new Stack<RtfGroup>();
			var text = new StringBuilder();
			for (int i = 0; i < rtf.Length; i++)
			{
				char c = rtf[i];
				if (groups.Count == 0 && i > 0)
				{
					if (IgnoreContentAfterRootGroup || char.IsWhiteSpace(c))
						break;
					throw new RtfStructureException("content after the root group");
				}
				if (c == '{' || c == '}' || c == '\\')
					Flush(groups, text);
				if (c == '{')
				{
					var group = new RtfGroup();
					if (groups.Count > 0)
						groups.Peek().Contents.Add(group);
					else
						builder.StructureRoot = group;
					groups.Push(group);
				}
				else if (c == '}')
				{
					if (groups.Count == 0)
						throw new RtfStructureException("unbalanced closing brace");
					groups.Pop();
				}
				else if (c == '\\')
				{
					i = ReadControl(rtf, i + 1, groups.Peek(), text);
				}
				else if (c != '\r' && c != '\n')
				{
					text.Append(c);
				}
			}
			if (groups.Count > 0)
				throw new RtfStructureException("unbalanced opening brace");
		}

		private static void Flush(Stack<RtfGroup> groups, StringBuilder text)
		{
			if (text.Length > 0 && groups.Count > 0)
				groups.Peek().Contents.Add(new RtfText { Text = text.ToString() });
			text.Clear();
		}

		// Reads the control word or symbol that starts at i; returns the index of its last character.
		private static int ReadControl(string rtf, int i, RtfGroup group, StringBuilder text)
		{
			if (i >= rtf.Length)
				throw new RtfStructureException("unterminated control word");
			char c = rtf[i];
			if (!char.IsAsciiLetter(c))
			{
				if (c == '\'' && i + 2 < rtf.Length)
				{
					// A \'hh byte is always read as Latin-1 in this stub, while Itenso.Rtf decodes
					// it with the document's code page or the current font's charset.
					text.Append(Encoding.Latin1.GetString([Convert.ToByte(rtf.Substring(i + 1, 2), 16)]));
					return i + 2;
				}
				if (c == '~')
					text.Append('\u00a0');
				else if (c == '*')
					group.Contents.Add(new RtfTag { Name = "*" });
				else if (c == '\n' || c == '\r')
					group.Contents.Add(new RtfTag { Name = "par" });
				else if (c != '-' && c != '_')
					text.Append(c);
				return i;
			}

			int start = i;
			while (i < rtf.Length && char.IsAsciiLetter(rtf[i]))
				i++;
			var tag = new RtfTag { Name = rtf[start..i] };
			int digits = i;
			if (i < rtf.Length && rtf[i] == '-')
				i++;
			while (i < rtf.Length && char.IsAsciiDigit(rtf[i]))
				i++;
			if (i > digits && int.TryParse(rtf[digits..i], out int value))
				tag.Value = value;
			group.Contents.Add(tag);
			return i < rtf.Length && rtf[i] == ' ' ? i : i - 1;
		}
	}
}

namespace Itenso.Rtf.Interpreter
{
	public static class RtfInterpreterTool
	{
		public static void Interpret(IRtfGroup rtfDocument, RtfTextConverter converter)
		{
			converter.Write(rtfDocument, hidden: false);
		}
	}
}

namespace Itenso.Rtf.Converter.Text
{
	using Itenso.Rtf.Model;

	public class RtfTextConvertSettings
	{
		public bool IsShowHiddenText { get; set; }
	}

	public class RtfTextConverter
	{
		// Groups that hold the document's header or pictures, not its text.
		private static readonly HashSet<string> Destinations = ["fonttbl", "colortbl", "stylesheet", "info", "pict", "listtable", "listoverridetable", "header", "footer", "generator"];

		private readonly RtfTextConvertSettings settings;
		private readonly StringBuilder text = new();

		public RtfTextConverter(RtfTextConvertSettings settings)
		{
			this.settings = settings;
		}

		public string PlainText => text.ToString();

		internal void Write(IRtfGroup group, bool hidden)
		{
			int skip = 0, unicodeSkip = 1;
			foreach (IRtfElement element in group.Contents)
			{
				switch (element)
				{
					case RtfTag tag when group.Contents[0] == element && (tag.Name == "*" || Destinations.Contains(tag.Name)):
						return;
					case RtfTag tag:
						switch (tag.Name)
						{
							case "par":
							case "line":
								Append("\n", hidden);
								break;
							case "tab":
								Append("\t", hidden);
								break;
							case "v":
								hidden = tag.Value != 0;
								break;
							case "uc":
								unicodeSkip = tag.Value ?? 1;
								break;
							case "u" when tag.Value.HasValue:
								Append(((char)(tag.Value.Value < 0 ? tag.Value.Value + 65536 : tag.Value.Value)).ToString(), hidden);
								skip = unicodeSkip;
								break;
						}
						break;
					case RtfText run:
						string value = run.Text[Math.Min(skip, run.Text.Length)..];
						skip = 0;
						Append(value, hidden);
						break;
					case IRtfGroup child:
						Write(child, hidden);
						break;
				}
			}
		}

		private void Append(string value, bool hidden)
		{
			if (!hidden || settings.IsShowHiddenText)
				text.Append(value);
		}
	}
}
