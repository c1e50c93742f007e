/*
 * Tests the MDX parser through a helper that turns on the static test flag, parses one text and
 * returns the parser. Most checks search its TokenString dump for ": Error :" markers or read the
 * root token's return type. The other checks reach internal members by reflection: the string
 * scanner's ReplaceActive, the formatter Enhance and the alias manager's AddAlias. MdxParser.Test
 * is static and outlives each test, so the one test that clears it sets it back before asserting.
 */
using System;
using System.Reflection;
using CYNEZA.Olap.Mdx2;
using Xunit;

namespace CYNEZA.Tests.Olap
{
	/// <summary>
	/// The MDX editor's parser run synchronously (MdxParser.Test), with the embedded function
	/// catalogue and no cube: names are typed from their key part (&amp;[..] gives a Member).
	/// </summary>
	public class MdxParserTests
	{
		/// <summary>
		/// ParseSelect must be set before Parse runs. When true, the text is read as a whole WITH
		/// or SELECT statement; when false, it is read as a bare expression.
		/// </summary>
		private static MdxParser Parse(string expression, bool select = false)
		{
			MdxParser.Test = true;
			MdxParser parser = new MdxParser(null);
			parser.ParseSelect = select;
			parser.Parse(expression);
			return parser;
		}

		[Fact]
		public void ValidExpressionHasNoErrorAndTheFunctionsReturnType()
		{
			// Hierarchize with a set of two key-typed members and POST matches a set-returning
			// prototype, so the root token reports ReturnType Set.
			string tokens = Parse("Hierarchize({[Product].&[1], [Product].&[2]}, POST)").TokenString;
			Assert.DoesNotContain(": Error :", tokens);
			Assert.StartsWith("***TOKENS***\nTokenType: RootToken; ReturnType: Set;", tokens);
		}

		[Theory]
		[InlineData("Sum({[Product].&[1]}")]
		[InlineData("Foo([Product].&[1])")]
		[InlineData("Left([Product].&[1].Children, 2)")]
		public void MalformedExpressionIsAnError(string expression)
		{
			// A missing parenthesis, a function not in the catalogue, arguments matching no prototype (Left takes a string and a number).
			Assert.Contains(": Error :", Parse(expression).TokenString);
		}

		[Fact]
		public void ParametersAreCollected()
		{
			MdxParser parser = Parse("Head({[Product].&[1]}, @Count)");
			Assert.Equal(new object[] { "@Count" }, parser.Parameters.ToArray());
		}

		[Fact]
		public void CompareTuplesIgnoresOrderAndCase()
		{
			// Members are compared regardless of order, spacing or letter case, so [x] equals [X].
			// A tuple that lacks [B] holds fewer members and so never matches.
			Assert.True(MdxParser.CompareTuples("([A].[x], [B])", "([B],[A].[X])"));
			Assert.False(MdxParser.CompareTuples("([A].[x], [B])", "([A].[x])"));
		}

		[Fact]
		public void ReplaceActiveLeavesStringsAndCommentsAlone()
		{
			Type type = typeof(MdxParser).Assembly.GetType("CYNEZA.Olap.Mdx2.MdxString");
			object text = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Instance, null,
				new object[] { "B1 + \"B1\" /* B1 */ + B1 -- B1" }, null);
			// Of the five B1s, only the first and fourth are active code and are replaced. The
			// quoted one, the one in the block comment and the one after -- stay as they are.
			object result = type.GetMethod("ReplaceActive", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(text, new object[] { "B1", "[M].[X]" });
			Assert.Equal("[M].[X] + \"B1\" /* B1 */ + [M].[X] -- B1", result);
		}

		[Fact]
		public void SelectQueriesWithASetOrACellCalculationHaveNoUnexpectedToken()
		{
			Assert.DoesNotContain("Unexpected Token", Parse("WITH SET [S] AS '{[Measures].[Sales Amount]}' SELECT {[S]} ON COLUMNS FROM [Sales]", true).TokenString);
			Assert.DoesNotContain("Unexpected Token", Parse("WITH CELL CALCULATION [X] FOR '1' AS '2' SELECT {[Measures].[Sales Amount]} ON COLUMNS FROM [Sales]", true).TokenString);
			Assert.DoesNotContain("Unexpected Token", Parse("WITH CELL CALCULATION [X] FOR '1' AS '2', FORMAT_STRING = '0' SELECT {[Measures].[Sales Amount]} ON COLUMNS FROM [Sales]", true).TokenString);
		}

		[Fact]
		public void FormatUppercasesTheKeywordsOfNewTextOutsideTestMode()
		{
			// The editor's Format (F2) on text not yet parsed, with parsing in the background as in the window.
			MdxParser.Test = false;
			// Enhance is picked from its overloads by its single string parameter. The expected
			// text has select, on, columns, rows, from and where uppercased, while bracketed names
			// keep their case.
			object text = typeof(MdxParser).GetMethod("Enhance", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null)
				.Invoke(new MdxParser(null), new object[] { "select {[Product].&[1]} on columns, {[Product].&[2]} on rows from [Sales] where [Product].&[3]" });
			// The flag is restored before the assertion, so a failing comparison still leaves
			// later tests parsing synchronously.
			MdxParser.Test = true;
			Assert.Equal("SELECT {[Product].&[1]} ON COLUMNS, {[Product].&[2]} ON ROWS FROM [Sales] WHERE [Product].&[3]", text);
		}

		[Fact]
		public void SpreadsheetModeShowsTheAliasAndGivesBackTheMdx()
		{
			// The calculation bar in spreadsheet mode: a cell's label stands for its MDX in the formula.
			MdxEditControl editor = new MdxEditControl();
			// AddAlias is overloaded and non-public, so the four-parameter overload is chosen. Its
			// last argument is built by parsing "Member" into that parameter's own enum type.
			MethodInfo addAlias = Array.Find(typeof(AliasManager).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic), m => m.Name == "AddAlias" && m.GetParameters().Length == 4);
			addAlias.Invoke(editor.AliasManager, new object[] { "[Product].&[1]", "B1", AliasType.Manual, Enum.Parse(addAlias.GetParameters()[3].ParameterType, "Member") });
			editor.ShowsAliases = true;
			editor.MdxExpression = "[Product].&[1] * 2";
			Assert.Equal("B1 * 2", editor.Text);
			Assert.Equal("[Product].&[1] * 2", editor.MdxExpression);
		}

		[Fact]
		public void TwoCommentsInARowLeaveTheExpressionWhole()
		{
			string tokens = Parse("[Product].&[1] /*a*/ /*b*/ + [Product].&[2]").TokenString;
			Assert.DoesNotContain(": Error :", tokens);
			Assert.StartsWith("***TOKENS***\nTokenType: RootToken; ReturnType: Number;", tokens);
		}
	}
}
