/*
 * Turns MDX text into a tree of MdxToken spans, regroups that tree into expressions, dot functions
 * and operator nodes, and then checks each node's return type against function prototypes loaded
 * from an XML specification. Parse resets the shared m_validateInfo state, then reads and
 * validates either inline (when the static Test flag is set) or on a new worker thread that raises
 * ValidateComplete when it ends. Tokenizing (Parse, ReadToken, ReadExpression) reads character
 * ranges recursively, Normalize restructures each level's children once they are read, and
 * Validate walks the tree depth-first to set ReturnType, ErrorFlag and Message. Enhance, Colorize,
 * TokensAtPosition and TokenString read whatever tree m_validateInfo holds at that moment, so they
 * reflect the latest Parse call. Metadata and alias lookups take part only after an Investigator
 * has been assigned.
 */
namespace CYNEZA.Olap.Mdx2{
	using System;
	using System.Xml;
	using System.Text;
	using System.Data;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using CYNEZA.Olap.Tools;
	/// <summary>
	/// The MdxParser class contains the tokenizer and validator for MDX query language. It uses
	/// FunctionSpecifications.xml to standardize syntax of functions to be validated.
	/// </summary>
	public class MdxParser {
		#region Constructors

		/// <summary>
		/// Creates a parser, requires an XmlDocument containing a list of function specifications.
		/// </summary>
		/// <param name="functionSpecificationsPath">The location of the file containing the function specifications</param>
		public MdxParser(string functionSpecificationsPath) {
			// Seeds the namespace prefixes before loading; AggregateNameSpaces folds a listed name
			// followed by a dot into the function token after it.
			m_nameSpaces.Add("IX");
			try {
				// An existing file path is loaded from disk; a null or missing path falls back to
				// the specification embedded in the executing assembly.
				if (functionSpecificationsPath != null && File.Exists(functionSpecificationsPath)) {
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.Load(functionSpecificationsPath);
					LoadFunctionSpecifications(xmlDoc);
				} else {
					StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("CYNEZA.Olap.Parser.Parser.FunctionSpecifications.xml"));
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.LoadXml(reader.ReadToEnd());
					reader.Close();
					LoadFunctionSpecifications(xmlDoc);
				}
			} catch (Exception ex) {
				// A load failure is logged and shown in a message box instead of being thrown, so
				// the parser is still constructed, holding only the specifications read before the
				// failure.
				CYNEZA.Common.Utils.Logger.LogError(ex, CYNEZA.Common.Utils.CYNEZALogLevel.Error);
				MessageBox.Show("The Parser was unable to load the file:\n\n" + functionSpecificationsPath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Returns the live list, so a name a caller adds here is accepted as a prefix by the next
		/// Parse.
		/// </summary>
		public ArrayList NameSpaces {
			get {
				return m_nameSpaces;
			}
		}

		#endregion
		#region Class Members

		/// <summary>
		/// Static, so it is shared by every parser instance: when true, Parse tokenizes and
		/// validates on the calling thread and does not raise ValidateComplete.
		/// </summary>
		private static bool m_test = false;

		/// <summary>
		/// Raised by DoValidate once the worker thread is done, only when that run's ValidateInfo
		/// has m_invokeValidateComplete set; the inline test path never raises it.
		/// </summary>
		internal event EventHandler ValidateComplete;

		internal bool m_suppressValidateComplete;

		#endregion
		#region Public Members
        public static bool Test
        {
            get { return m_test; }
            set { m_test = value; }
        }
		/// <summary>
		/// In Spreadsheet mode, Parse passes each plain unquoted string to AliasManager.MapToken;
		/// the default Mdx mode skips that mapping.
		/// </summary>
		public MdxParser.AliasMode Alias{
			get{ return m_aliasMode; }
			set{ m_aliasMode = value; }
		}
		internal MetadataManager MetadataManager {
			get{ return m_metadataManager; }
		}
		internal AliasManager AliasManager {
			get{ return m_aliasManager; }
		}
		/// <summary>
		/// Holds the '@' names found by the most recent Parse; on the threaded path they are added
		/// by the worker, so the list can still be filling after Parse returns.
		/// </summary>
		public ArrayList Parameters {
			get{ return m_parameters; }
		}

		/// <summary>
		/// Boolean indicating if the first token in the expression is required to be a select
		/// </summary>
		public bool ParseSelect {
			get{ return m_parseSelect; }
			set{ m_parseSelect = value; }
		}

		/// <summary>
		/// Static utility method for comparing the tuples specified by the two strings
		/// </summary>
		/// <param name="tuple1">A tuple</param>
		/// <param name="tuple2">Another tuple</param>
		/// <returns>Boolean indicating of <c>tuple1</c> contains the same members as <c>tuple2</c></returns>
		public static bool CompareTuples(string tuple1, string tuple2) {
			// Identical strings match at once without being split.
			if (tuple1 == tuple2) {
				return true;
			}
			// Both tuples become sorted component lists, so order does not matter: "([A].[x],
			// [B].[y])" and "([B].[y],[A].[x])" both yield "[A].[x]", "[B].[y]" and compare equal.
			ArrayList components1 = TupleToArray(tuple1);
			ArrayList components2 = TupleToArray(tuple2);
			if (components1.Count != components2.Count) {
				return false;
			}
			for (int i = 0; i < components1.Count; i++) {
				// Components are compared case-insensitively, one pair at a time, after the sort
				// has lined them up.
				if (((string)components1[i]).ToLower() != ((string)components2[i]).ToLower()) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Splits a tuple into its comma-separated components and sorts them for CompareTuples.
		/// </summary>
		private static ArrayList TupleToArray(string tuple) {
			ArrayList components = new ArrayList();
			// Line breaks are removed first so a tuple written over several lines splits the same
			// way as one on a single line.
			tuple = tuple.Replace("\n", "").Replace("\r", "");
			// Trim removes every leading and trailing space and parenthesis, so "((x))" reduces to
			// "x".
			tuple = tuple.Trim(new char[] { ' ', '(', ')' });
			string component = "";
			// A single flag, not a depth count: a '[' sets it and the next ']' clears it, so
			// commas between them stay inside the component, e.g. "[a,b].[c], [d]" splits into
			// "[a,b].[c]" and "[d]".
			bool bracket = false;
			for (int i = 0; i < tuple.Length; i++) {
				if (tuple[i] == '[') {
					bracket = true;
				}
				if (tuple[i] == ']') {
					if (bracket) {
						bracket = false;
					}
				}
				if (tuple[i] == ',' && bracket == false) {
					components.Add(component.Trim());
					component = "";
				} else {
					component = component + tuple[i];
				}
			}
			// The text after the last comma is added here, so a tuple without commas yields one
			// component.
			components.Add(component.Trim());
			components.Sort();
			return components;
		}

		public Investigator Investigator {
			get{ return m_investigator; }
			set {
				m_investigator = value;
				if (value != null) {
					// Chooses the metadata manager by exact runtime type; for any other
					// Investigator type m_metadataManager keeps its earlier value.
					if (value.GetType()==typeof(AdomdInvestigator)) {
						m_metadataManager = new AdomdMetadataManager();
					} else if (value.GetType()==typeof(OdboInvestigator)) {
						m_metadataManager = new OdboMetadataManager();
					}
					// Metadata manager and alias manager are both given the new investigator, and
					// Validate reads them during MdxExpression lookups.
					m_metadataManager.Investigator = value;
					m_aliasManager.Investigator = value;
				}
			}
		}

		/// <summary>
		/// Keyed by the lower-cased function name across all libraries; Parse looks names up here
		/// after lower-casing them.
		/// </summary>
		internal SortedList<string, FunctionSpecification> FunctionSpecifications {
			get { return m_functionSpecifications; }
		}

		/// <summary>
		/// Outer key is the library's XML element name, inner key the lower-cased function name.
		/// </summary>
		internal SortedList<string, SortedList<string, FunctionSpecification>> FunctionLibraries {
			get { return m_functionLibraries; }
		}

		/// <summary>
		/// Tokenizes and validates the given string
		/// </summary>
		/// <param name="expression">The expression to tokenize and validate</param>
		public void Parse(string expression) {
			// Parameters are cleared on the calling thread before the new parse starts filling
			// them.
			m_parameters.Clear();
			m_validateInfo.m_invokeValidateComplete = false;
            // A fresh ValidateInfo with its own token tree and comment list, so a worker started
            // by an earlier call keeps working on its own state.
            m_validateInfo = new ValidateInfo();
			m_validateInfo.m_error = MdxToken.ErrorType.None;
			// Trailing whitespace is trimmed so the root span ends on the last visible character;
			// an empty or all-whitespace expression gives a root ending at -1.
			m_validateInfo.m_expression = expression.TrimEnd(m_whiteSpace.ToCharArray());
			m_validateInfo.m_tokens = new MdxToken(0, m_validateInfo.m_expression.Length - 1, MdxToken.TokenType.RootToken);
			m_validateInfo.m_comments = new System.Collections.Generic.List<MdxToken>();
			m_validateInfo.m_invokeValidateComplete = true;
			if (m_test) {
				// Test path: parsing, then validating the tree, then validating each comment that
				// RemoveComments pulled out of the tree, all before Parse returns.
				Parse(m_validateInfo, m_validateInfo.m_tokens);
				// Here the timer starts after parsing, so Validate's five-second limit covers
				// validation only; the threaded path starts it before parsing.
				m_validateInfo.m_startValidate = DateTime.Now;
				Validate(m_validateInfo, m_validateInfo.m_tokens);
				for (int i = 0; i < m_validateInfo.m_comments.Count; i++) {
					Validate(m_validateInfo, m_validateInfo.m_comments[i]);
				}
			} else {
				m_validateInfo.m_startValidate = DateTime.Now;
				// Validation runs on a new thread for every call, so ValidateComplete is raised on
				// that worker thread rather than the UI thread.
				// The state is copied before the thread starts, so a later call to Parse, which
				// replaces m_validateInfo, does not swap the state this thread works on.
				ValidateInfo validateInfo = m_validateInfo;
				Thread thread = new Thread(new ThreadStart(delegate() { DoValidate(validateInfo); }));
				thread.Start();
			}
		}

		private void DoValidate() {
			DoValidate(m_validateInfo);
		}

		/// <summary>
		/// Runs on the worker thread: parse, validate the tree, then validate the separated
		/// comments.
		/// </summary>
		private void DoValidate(ValidateInfo validateInfo) {
			try {
				Parse(validateInfo, validateInfo.m_tokens);
				Validate(validateInfo, validateInfo.m_tokens);
				for (int i = 0; i < validateInfo.m_comments.Count; i++) {
					Validate(validateInfo, validateInfo.m_comments[i]);
				}
			} catch (Exception ex) {
				// Any exception is logged under "Parser" and swallowed, so ValidateComplete is
				// still raised for a tree that may be partly built.
				CYNEZA.Common.Utils.Logger.LogError(ex, CYNEZA.Common.Utils.CYNEZALogLevel.Error, "Parser");
			}
			if (validateInfo.m_invokeValidateComplete) {
				InvokeValidateComplete();
			}
		}

		private void InvokeValidateComplete() {
			// With no subscribers nothing is raised.
			if (ValidateComplete != null) {
				ValidateComplete(this, EventArgs.Empty);
			}
		}

		/// <summary> A textual representation of the parsed expression.</summary>
		public string TokenString {
			get{
				// PrintToken appends to buff by reference while recursing from the root; comment
				// tokens follow under their own header because they are not in the tree.
				string buff = "***TOKENS***\n";
				MdxToken.PrintToken(m_validateInfo.m_tokens, ref m_validateInfo.m_expression, 0, ref buff);
				if (m_validateInfo.m_comments.Count > 0) {
					buff = buff + "\n***COMMENTS***\n";
					for (int i = 0; i < m_validateInfo.m_comments.Count; i++) {
						MdxToken.PrintToken(m_validateInfo.m_comments[i], ref m_validateInfo.m_expression, 0, ref buff);
					}
				}
				return buff;
			}
		}
        #endregion
		#region Private Members

		/// <summary>Bool that specifies if the start of the expression must be a select token or not</summary>
		private bool m_parseSelect;

		/// <summary>Functions specified in the FunctionSpecifications.xml file including prototypes</summary>
		private SortedList<string, FunctionSpecification> m_functionSpecifications = new SortedList<string, FunctionSpecification>();

		/// <summary>Functions specified in the FunctionSpecifications.xml file including prototypes, grouped by library</summary>
		private SortedList<string, SortedList<string, FunctionSpecification>> m_functionLibraries = new SortedList<string, SortedList<string, FunctionSpecification>>();

		/// <summary>
		/// '@' names in the order met; Add is unconditional, so a name used twice appears twice.
		/// </summary>
		private ArrayList m_parameters = new ArrayList();

		/// <summary>Names that can preceed an expression in dot notation to desigate the expression as a member of the specified namespace</summary>
		private ArrayList m_nameSpaces = new ArrayList();

		/// <summary>
		/// Null until an Investigator is assigned; Validate then falls back to treating text
		/// containing "&amp;[" as a member.
		/// </summary>
		private MetadataManager m_metadataManager;

		/// <summary>
		/// Created with the parser, so alias lookups work before an investigator is set, though it
		/// only gets one when Investigator is assigned.
		/// </summary>
		private AliasManager m_aliasManager = new AliasManager();

		private AliasMode m_aliasMode = AliasMode.Mdx;

		/// <summary>
		/// Replaced on each Parse; readers such as TokenString, Enhance, Colorize and
		/// TokensAtPosition see whichever instance was assigned last.
		/// </summary>
		private ValidateInfo m_validateInfo;

		private Investigator m_investigator;

        /// <summary>
        /// Used by EatSpace, ReadExpression and the TrimEnd in Parse.
        /// </summary>
        private static string m_whiteSpace = " \n\r\t";
        /// <summary>
        /// Only digits and '.', so ReadToken's number scan takes no exponent or sign;
        /// double.TryParse then decides if the run is a number.
        /// </summary>
        private static string m_numberChars = "0123456789.";
        private static string m_mathop = "^*/+-";
        private static string m_compOp = "=<>";
        /// <summary>
        /// Characters that end a bare expression in ReadExpression unless it is inside quotes,
        /// brackets, parentheses or braces; '(' '{' and '[' are absent so "Sum(" keeps reading.
        /// </summary>
        private static string m_expressionTerminators = " \n\r\t,^*/+-)}.=<>^*/+-'";
        /// <summary>
        /// Compared against lower-cased token text, so "AND" and "Or" count too.
        /// </summary>
        private static string[] m_logicOps = { "and", "or" };
        /// <summary>
        /// Star-delimited keyword list; callers test membership with string.Contains on the
        /// upper-cased token text, which searches this whole string.
        /// </summary>
        private static string m_keywords = "*AND*AS*ASC*BASC*BDESC*CASE*CELL*CALCULATION*COLUMNS*DESC*ELSE*END*EMPTY*EXCLUDEEMPTY*FALSE*FROM*FORMAT_STRING*IS*MEMBER*NON*NON_EMPTY_BEHAVIOR*NULL*OR*ON*POST*PROPERTIES*ROWS*SAP*SELECT*SET*SOLVE_ORDER*THEN*TRUE*THEN*TYPED*VARIABLES*WHEN*WHERE*WITH*WHEN*";
		#endregion
		#region MdxParser Class

		/// <summary>
		/// Selects whether Parse routes unquoted strings through the alias manager.
		/// </summary>
		public enum AliasMode : short {
			Spreadsheet = 0,
			Mdx = 1
		}

		/// <summary>
		/// One parse's state: the text, the root token, the comments taken out of the tree, the
		/// error level, the validation start time and whether to raise ValidateComplete. Passing
		/// this struct copies its fields, but the comment list is one shared object, so comments
		/// added through any copy reach the caller's list.
		/// </summary>
		internal struct ValidateInfo {
			internal string m_expression;
			internal MdxToken m_tokens;
			internal System.Collections.Generic.List<MdxToken> m_comments;
			internal MdxToken.ErrorType m_error;
			internal DateTime m_startValidate;
			internal bool m_invokeValidateComplete;
		}

		#endregion
        #region Validation Logic

        /// <summary>
        /// Set when a token reads MEMBER or SET and cleared at the next MdxExpression metadata
        /// lookup, which first registers that expression as a calculated member. It is an instance
        /// field, so it carries across recursion levels and across parses.
        /// </summary>
        bool m_memset = false;

		/// <summary>Validates the children of a given parent MdxToken</summary>
		/// <param name="validateInfo">The state of the expression being validated</param>
		/// <param name="parent">The parent MdxToken whos children will be validated</param>
		private void Validate(ValidateInfo validateInfo, MdxToken parent) {
			if (parent.Children != null) {
				for (int ii = 0; ii < parent.Children.Count; ii++) {
					// Upper-cased once here for both the MEMBER/SET test and the keyword test.
					string tvalue = MdxToken.TokenValue(parent.Children[ii], ref validateInfo.m_expression).ToUpper();
					if (tvalue == "MEMBER" || tvalue == "SET") {
						m_memset = true;
					}
					// Only UnquotedString tokens are retyped to Keyword; Enhance and Colorize
					// later rely on this Keyword type.
					if (parent.Children[ii].Type == MdxToken.TokenType.UnquotedString && m_keywords.Contains(tvalue)) {
						parent.Children[ii].Type = MdxToken.TokenType.Keyword;
					}
					Validate(validateInfo, parent.Children[ii]);
				}
			}
			// Children have already been visited at this point, so after the limit the whole tree
			// is still walked but each remaining node skips its own checks; the test uses the
			// Seconds part of the elapsed TimeSpan.
			if (DateTime.Now.Subtract(validateInfo.m_startValidate).Seconds > 5) {
				// Timeout!
				return;
			}
			if (parent.Type == MdxToken.TokenType.RootToken) {
				// root token validation
				if (parent.Children == null){
					// An expression with no tokens at all gets error 448 on the root.
					parent.ErrorFlag = validateInfo.m_error = MdxToken.ErrorType.Error;
					parent.Message = NLS.GetString(448);
					return;
				}
				if (parent.Children.Count != 1) {
					// With ParseSelect, BaseSyntaxProcessor starts a chain: each processor's
					// Validate returns the next one, or null to stop, and ii carries the child
					// position from one processor to the next.
					if (m_parseSelect) {
						SyntaxProcessor previousProcessor = new BaseSyntaxProcessor(this);
						int ii = 0;
						while (previousProcessor != null) {
							previousProcessor = previousProcessor.Validate(ref validateInfo.m_expression, ref parent, ref ii);
						}
					} else {
						// Without ParseSelect, two top-level tokens pass only as a leading "-" in
						// front of a member, member-or-set or number operand, e.g.
						// "-[Measures].[x]", where the sign was not folded into a number literal.
						if (parent.Children.Count == 2) {
							if (MdxToken.TokenValue(parent.Children[0], ref validateInfo.m_expression)=="-") {
								if (parent.Children[1].ReturnType == ReturnType.Member
									|| parent.Children[1].ReturnType == ReturnType.MemberOrSet
									|| parent.Children[1].ReturnType == ReturnType.Number) {
									return;
								}
							}
						}
						// Any other multi-token root is error 449, and the second token is marked
						// with 450 to show where the extra input starts.
						parent.ErrorFlag = validateInfo.m_error = MdxToken.ErrorType.Error;
						parent.Message = NLS.GetString(449);
						if (parent.Children.Count > 1) {
							parent.Children[1].ErrorFlag = MdxToken.ErrorType.Error;
							parent.Children[1].Message = NLS.GetString(450);
						}
						return;
					}
				}
				if (parent.Children.Count > 0) {
					// The root takes the type of its first child.
					parent.ReturnType = parent.Children[0].ReturnType;
				}
			} else if (parent.Type == MdxToken.TokenType.CompOp) {
				// Comparator validation
				if (parent.Children == null || parent.Children.Count != 2) {
					parent.ErrorFlag = validateInfo.m_error = MdxToken.ErrorType.Error;
					parent.Message = NLS.GetString(451);
					return;
				}
				// Left operand is the base type and right the sub type, and the test is not
				// symmetric: Member against Set passes, while Set against Member is an error.
				if (IsCompatible(parent.Children[0].ReturnType, parent.Children[1].ReturnType) == MdxToken.ErrorType.Error) {
					parent.ErrorFlag = validateInfo.m_error = MdxToken.ErrorType.Error;
					parent.Message = NLS.GetString(452) + " <" + parent.Children[0].ReturnType.ToString() + ">, <" + parent.Children[1].ReturnType.ToString() + ">";
					return;
				}
			} else if (parent.Type == MdxToken.TokenType.MdxExpression) {
				// Tuple-typed expressions skip the metadata lookup.
				if (parent.ReturnType != ReturnType.Tuple) {
					// MDX aggregation
					string mdxValue = MdxToken.TokenValue(parent, ref validateInfo.m_expression);
					if (m_metadataManager == null) {
						// Without metadata, "&[" marks a member key; any other text keeps the type
						// it already had.
						if (mdxValue.IndexOf("&[") >= 0) {
							parent.ReturnType = ReturnType.Member;
							return;
						}
					} else {
						// Aliases are tried before metadata, matched on the exact MDX text; the
						// alias's From value is shown as the unique name.
						MdxAlias theAlias = m_aliasManager.GetAliasByMdx(mdxValue);
						if (theAlias!=null) {
							parent.ReturnType = theAlias.ReturnType;
							parent.Message = "Type:\t\t" + parent.ReturnType.ToString() + "\nUniqueName:\t" + theAlias.From;
							if (theAlias.Caption!=null && theAlias.Caption.Length>0) {
								parent.Message += "\nCaption:\t'" + theAlias.Caption + "'";
							}
						} else {
							if (m_memset) {
								// The expression that follows a MEMBER or SET keyword is
								// registered before the lookup, so the lookup can find the member
								// being defined.
								m_metadataManager.AddCalculatedMember(mdxValue);
							}
							m_memset = false;
							MetadataManager.MetadataElement metadataElement = m_metadataManager.GetMetadata(mdxValue);
							if (metadataElement!=null) {
								parent.ReturnType = metadataElement.ReturnType;
								parent.Message = "Type:\t\t" + parent.ReturnType.ToString() + "\nUniqueName:\t" + metadataElement.UniqueName;
								if (metadataElement.Caption!=null && metadataElement.Caption.Length>0) {
									parent.Message += "\nCaption:\t'" + metadataElement.Caption + "'";
								}
							} else {
								// An alias set by MapToken in Spreadsheet mode shows its text with
								// no error flag.
								if (parent.Alias!=null) {
									// Extracted alias
									parent.Message = "Type:\t\t" + parent.ReturnType.ToString() + "\nUniqueName:\t" + parent.Alias;
									return;
								}
								// An unknown name is still given a guessed type so parents can
								// type-check: Member when it has key syntax, Hierarchy otherwise.
								if (mdxValue.IndexOf("&[") >= 0) {
									parent.ReturnType = ReturnType.Member;
								} else {
									parent.ReturnType = ReturnType.Hierarchy;
								}
								// The node is flagged but validateInfo.m_error is left as it was.
								parent.ErrorFlag = MdxToken.ErrorType.Error;
                                parent.Message = NLS.GetString(453, mdxValue, m_investigator.Cube);
                                return;
							}
						}
					}
				}
			} else if (parent.Type == MdxToken.TokenType.Comment) {
				// Comment validation
				string value = MdxToken.TokenValue(parent, ref validateInfo.m_expression);
				if (value.StartsWith("/*") && !value.EndsWith("*/")) {
					parent.ErrorFlag = validateInfo.m_error = MdxToken.ErrorType.Error;
					parent.Message = NLS.GetString(454) + " '*/'";
					return;
				}
			} else if (parent.Type == MdxToken.TokenType.MathOp || parent.Type == MdxToken.TokenType.LogicOp) {
				// Mathop validation
				string mathop = MdxToken.TokenValue(parent, ref validateInfo.m_expression);
				// An operator needs both operands from Collapse; a sign that was never collapsed,
				// or an operator at either end, fails here with 455.
				if (parent.Children == null || parent.Children.Count != 2) {
					parent.ErrorFlag = validateInfo.m_error = MdxToken.ErrorType.Error;
					parent.Message = NLS.GetString(455);
					return;
				}
				// Two quoted strings joined by '+' or a comparison are accepted without type
				// checks; a MathOp of that form becomes String.
				if (mathop == "+" || mathop == "=" || mathop == "<" || mathop == "<>" || mathop == ">") {
					if (parent.Children[0].Type == MdxToken.TokenType.QuotedString && parent.Children[1].Type == MdxToken.TokenType.QuotedString) {
						if (parent.Type==MdxToken.TokenType.MathOp) {
							parent.ReturnType = ReturnType.String;
						}
						return;
					}
				}
				// Operands are checked left as base, right as sub, as for comparisons.
				MdxToken.ErrorType errorFlag = IsCompatible((parent.Children[0]).ReturnType, (parent.Children[1]).ReturnType);
				if (errorFlag == MdxToken.ErrorType.Error) {
					validateInfo.m_error = parent.ErrorFlag = errorFlag;
					parent.Message = NLS.GetString(455);
					return;
				} else if (errorFlag == MdxToken.ErrorType.Warning) {
					// A warning raises the overall level only from None, so an earlier Error is
					// not downgraded.
					if (validateInfo.m_error == MdxToken.ErrorType.None) {
						validateInfo.m_error = parent.ErrorFlag = errorFlag;
					}
					parent.Message = NLS.GetString(456);
				}
				// '*' is typed Set when an error or warning is already recorded in this
				// ValidateInfo and both operands pass IsCompatible against MemberOrSet; otherwise
				// it falls through to Number below.
				if (mathop == "*") {
					if (validateInfo.m_error != MdxToken.ErrorType.None 
						&& IsCompatible(ReturnType.MemberOrSet, parent.Children[0].ReturnType) != MdxToken.ErrorType.Error 
						&& IsCompatible(ReturnType.MemberOrSet, parent.Children[1].ReturnType) != MdxToken.ErrorType.Error) {
						parent.ReturnType = ReturnType.Set;
						return;
					}
				}
				if (parent.Type == MdxToken.TokenType.MathOp) {
					parent.ReturnType = ReturnType.Number;
					return;
				} else if (parent.Type == MdxToken.TokenType.LogicOp) {
					parent.ReturnType = ReturnType.Boolean;
					return;
				}
			} else if (parent.Type == MdxToken.TokenType.Function) {
				// Function validation
				if (parent.FunctionSpecification.Library=="Unknown") {
					parent.ErrorFlag = validateInfo.m_error = MdxToken.ErrorType.Error;
					parent.Message = NLS.GetString(457) + " '" + parent.FunctionSpecification.Name + "'";
					return;
				}
				string value = MdxToken.TokenValue(parent, ref validateInfo.m_expression);
				// Set braces must end in '}' and other non-dot functions in ')'; otherwise the
				// first prototype's return type is assigned so parent checks can still go on.
				if (!parent.FunctionSpecification.DotFunction) {
					if (((parent.FunctionSpecification.Name != "{" && (value[value.Length - 1] != ')')) || (parent.FunctionSpecification.Name == "{" && (value[value.Length - 1] != '}')))) {
						parent.ErrorFlag = validateInfo.m_error = MdxToken.ErrorType.Error;
						parent.Message = NLS.GetString(454) + ": ')'";
						if (parent.FunctionSpecification.Prototypes.Length>0) {
							parent.ReturnType = parent.FunctionSpecification.Prototypes[0].ReturnType;
						}
						return;
					}
				}
				if (parent.Children != null){
					System.Collections.Generic.List<MdxToken> tokens = new System.Collections.Generic.List<MdxToken>();
					// True means a value is expected next; the flag toggles after each child, so
					// arguments must alternate value, comma, value.
					bool separator = true;
					bool misMatchedSeparator = false;
					for (int ii = 0; ii < parent.Children.Count; ii++) {
						if (separator && parent.Children[ii].Type == MdxToken.TokenType.Separator ) {
							parent.Children[ii].ErrorFlag = validateInfo.m_error = MdxToken.ErrorType.Error;
							parent.Children[ii].Message = NLS.GetString(454) + " <value expression>";
							misMatchedSeparator = true;
							// Get out of whack to preserve the extra commas
							separator = !separator;
						} else if (!separator && parent.Children[ii].Type != MdxToken.TokenType.Separator) {
							parent.Children[ii].ErrorFlag = validateInfo.m_error = MdxToken.ErrorType.Error;
							parent.Children[ii].Message = NLS.GetString(454) + " ','";
							misMatchedSeparator = true;
							// Get out of whack to preserve the extra commas
							separator = !separator;
						} 
						// Non-comma children form the argument list in order; the prototype
						// matching below reads only this list.
						if (parent.Children[ii].Type != MdxToken.TokenType.Separator) {
							tokens.Add(parent.Children[ii]);
						}
						// A dot function's first child is its target, which has no comma before
						// the first argument, so a value is expected again after it.
						if (ii == 0 && parent.FunctionSpecification!=null && parent.FunctionSpecification.DotFunction)
                        {
                            separator = true;
                        }
                        else
                        {
                            separator = !separator;
                        }
					}
					// Misplaced commas end checking with a warning on the function; no prototype
					// is tried and ReturnType is left as it was.
					if (misMatchedSeparator) {
						parent.ErrorFlag = MdxToken.ErrorType.Warning;
						parent.Message = NLS.GetString(458);
						return;
					}
					// Prototypes are tried in order and the first one that accepts every argument
					// sets the return type; Uninitialized means none matched.
					ReturnType returnType = ReturnType.Uninitialized;
					for (int jj = 0; jj < parent.FunctionSpecification.Prototypes.Length; jj++) {
						FunctionPrototype prototype = parent.FunctionSpecification.Prototypes[jj];
						bool assign = true;
						int children = 0;
						int parameters = 0;
						bool done = false;
						// children indexes prototype parameters and parameters indexes the
						// supplied arguments. With prototype (Set, Number recurrent) and arguments
						// Set, Number, Number: the Set matches, both Numbers are checked against
						// the recurrent slot, then parameters reaches 3, past the last argument,
						// and the match stands.
						while (!done) {
							if (prototype.Parameters[children].Recurrent && parameters > (tokens.Count - 1)) {
								done = true;
							} else if (children > prototype.Parameters.Length - 1 && parameters < tokens.Count - 1) {
								assign = false;
								done = true;
							} else if (children > tokens.Count - 1 && !prototype.Parameters[children].Optional) {
								assign = false;
								done = true;
							} else if (children > tokens.Count - 1 && prototype.Parameters[children].Optional) {
								done = true;
							} else {
								bool constantParameter = false;
								// A Constant parameter takes an unquoted string or keyword without
								// a type check; the argument is typed Constant only when IsValue
								// accepts its text.
								if (prototype.Parameters[children].ReturnType == ReturnType.Constant) {
									if (tokens[parameters].Type == MdxToken.TokenType.UnquotedString || tokens[parameters].Type == MdxToken.TokenType.Keyword) {
										if (prototype.Parameters[children].IsValue(MdxToken.TokenValue(tokens[parameters], ref validateInfo.m_expression))) {
											tokens[parameters].ReturnType = ReturnType.Constant;
										}
										constantParameter = true;
									}
								}
								if (!constantParameter && IsCompatible(prototype.Parameters[children].ReturnType, tokens[parameters].ReturnType) == MdxToken.ErrorType.Error) {
									assign = false;
									done = true;
								}
							}
							// A recurrent parameter does not advance, so it takes every argument
							// that is left.
							if (!prototype.Parameters[children].Recurrent) {
								children++;
							}
							parameters++;
							if (children > prototype.Parameters.Length - 1) {
								// Extra arguments after the last parameter reject the prototype:
								// prototype (Set) against Set, Number stops here with assign
								// false.
								if (parameters < tokens.Count) {
									assign = false;
								}
								done = true;
							}
						}
						if (assign) {
							returnType = prototype.ReturnType;
							break;
						}
					}
					if (returnType == ReturnType.Uninitialized) {
						parent.ErrorFlag = validateInfo.m_error = MdxToken.ErrorType.Error;
						// The error lists each prototype's signature joined by "or", then message
						// 461 with the argument types that were supplied.
						string s = NLS.GetString(454) + ": ";
						for (int kk = 0; kk < parent.FunctionSpecification.Prototypes.Length; kk++) {
							if (kk > 0) {
								s += "\nor         ";
							}
							s += parent.FunctionSpecification.Prototypes[kk].ToString();
						}
						s += "\n\n" + NLS.GetString(461) + ": ";
						for (int jj = 0; jj < tokens.Count; jj++) {
							if (jj > 0) {
								s += ", ";
							}
							s += tokens[jj].ReturnType.ToString();
						}
						parent.Message = s;
						// Even on a mismatch the first prototype's return type is assigned so
						// outer checks can go on.
						parent.ReturnType = parent.FunctionSpecification.Prototypes[0].ReturnType;
					} else {
						parent.ReturnType = returnType;
					}
					return;
				} else {
					// With no arguments, the first prototype whose first parameter is optional
					// gives the return type; prototypes without parameters are not considered, and
					// if none qualifies the type stays unchanged and no error is set.
					for (int ii = 0; ii < parent.FunctionSpecification.Prototypes.Length; ii++) {
						if (parent.FunctionSpecification.Prototypes[ii].Parameters.Length>0) {
							if (parent.FunctionSpecification.Prototypes[ii].Parameters[0].Optional) {
								parent.ReturnType = parent.FunctionSpecification.Prototypes[ii].ReturnType;
								return;
							}
						}
					}
				}
			}
		}


		/// <summary>This method is used to check if an MDX object of subType can be substituted in a reference to 
		/// an MDX object of type baseType. ie, IsCompatible(ReturnType.MemberOrSet, ReturnType.Member) will return 
		/// <c>None</c> because <c>Member</c> derives from (is a subset of) <c>MemberOrSet</c></summary>
		/// <param name="baseType">The base type of the two being compared</param>
		/// <param name="subType">The derived type of the two being compared</param>
		/// <returns><c>None</c> if <c>subType</c> can be substituted for <c>baseType</c>, <c>Warning</c> if it may be, <c>Error</c> otherwise</returns>
		static internal MdxToken.ErrorType IsCompatible(ReturnType baseType, ReturnType subType) {
			// Same type is always compatible, including pairs such as String with String.
			if (baseType==subType) {
				return MdxToken.ErrorType.None;
			}
			// Do explicit checks for system
			if (baseType == ReturnType.ValueExpression || baseType == ReturnType.Number || baseType == ReturnType.Member || baseType == ReturnType.MemberOrSet || baseType == ReturnType.Tuple) {
				if (subType == ReturnType.Number || subType == ReturnType.Member || subType == ReturnType.Set || subType == ReturnType.Tuple || subType == ReturnType.Null) {
					return MdxToken.ErrorType.None;
				}
			}
			// Variant paired with String, Number, Member or Tuple, in the listed directions, only
			// warns.
			if ((baseType == ReturnType.String && subType == ReturnType.Variant)
				|| (baseType == ReturnType.Variant && subType == ReturnType.String)
				|| (baseType == ReturnType.Number && subType == ReturnType.Variant)
				|| (baseType == ReturnType.Variant && subType == ReturnType.Number)
				|| (baseType == ReturnType.Variant && subType == ReturnType.Member)
				|| (baseType == ReturnType.Variant && subType == ReturnType.Tuple)
				|| (baseType == ReturnType.Member && subType == ReturnType.Variant)) {
				return MdxToken.ErrorType.Warning;
			}
			// All other pairs are errors, e.g. a String base with a Number sub type.
			return MdxToken.ErrorType.Error;
		}
		#endregion

		#region Normalization

		/// <summary>Condeneses the children array in the given parent token by aggregating related tokens
		/// into intelligent MdxToken structures</summary>
		/// <param name="validateInfo">The state of the expression being parsed</param>
		/// <param name="parent">The tokens to be condenced</param>
		private void Normalize(ValidateInfo validateInfo, MdxToken parent) {
			if (parent.Children == null) {
				return;
			}
			// Comments go first so they do not sit between tokens that later steps must find next
			// to each other.
			RemoveComments(validateInfo, parent);
			// Expressions are merged before namespace and dot-function folding, so a dot function
			// takes the whole dotted expression as its target.
			AggregateMdxExpressions(validateInfo, parent);
			AggregateNameSpaces(validateInfo, parent);
			CollapseDotFunctions(parent);
			// Each loop joins one operator at a time until none of that kind is left, so the order
			// of these lines sets precedence: "1+2*3" with children 1,+,2,*,3 first becomes
			// 1,+,*(2,3) and then +(1,*(2,3)). Each pass joins the leftmost free operator, so
			// "a-b-c" groups as (a-b)-c.
			while (Collapse(validateInfo, parent, "*")) { }
			while (Collapse(validateInfo, parent, "/")) { }
			while (Collapse(validateInfo, parent, "+")) { }
			while (Collapse(validateInfo, parent, "-")) { }
			while (Collapse(validateInfo, parent, "^")) { }
			while (Collapse(validateInfo, parent, "<")) { }
			while (Collapse(validateInfo, parent, ">")) { }
			while (Collapse(validateInfo, parent, "<>")) { }
			while (Collapse(validateInfo, parent, "<=")) { }
			while (Collapse(validateInfo, parent, ">=")) { }
			while (Collapse(validateInfo, parent, "=")) { }
			while (Collapse(validateInfo, parent, "and")) { }
			while (Collapse(validateInfo, parent, "or")) { }
		}

		/// <summary>
		/// Gives each dot function the target before its dot, so "x.F" becomes F with x as its
		/// first child.
		/// </summary>
		private void CollapseDotFunctions(MdxToken parent) {
			for (int jj = 0; jj < parent.Children.Count; jj++) {
				if (parent.Children[jj].Type == MdxToken.TokenType.Function
					&& parent.Children[jj].FunctionSpecification != null
					&& parent.Children[jj].FunctionSpecification.DotFunction) {
					// The target is either an MdxExpression or an earlier dot function; indices do
					// not shift until the end, so a chain like x.F.G links G to F and F to x.
					if (jj > 1
						&& (parent.Children[jj - 2].Type == MdxToken.TokenType.MdxExpression
							|| (parent.Children[jj - 2].Type == MdxToken.TokenType.Function
							&& parent.Children[jj - 2].FunctionSpecification != null
							&& parent.Children[jj - 2].FunctionSpecification.DotFunction))
						&& parent.Children[jj - 1].Type == MdxToken.TokenType.Dot) {
						parent.Children[jj].AddFirstChild(parent.Children[jj - 2]);
						// Only the dot is marked detached here; CollapseChildren at the end drops
						// the detached tokens.
						parent.Children[jj - 1].Parent = null;
					} else {
						// A dot function without a usable target is flagged on its own token,
						// expecting "<MdxExpression>.Name"; validateInfo.m_error is not changed.
						parent.Children[jj].ErrorFlag = MdxToken.ErrorType.Error;
						parent.Children[jj].Message = NLS.GetString(454) + ": <MdxExpression>." + parent.Children[jj].FunctionSpecification.Name;
					}
				}
			}
			parent.CollapseChildren();
		}

		private void AggregateNameSpaces(ValidateInfo validateInfo, MdxToken parent) {
			for (int ii = 0; ii < parent.Children.Count; ii++) {
				// Needs a listed prefix, a dot and a function in three consecutive children, e.g.
				// IX . F.
				if (parent.Children[ii].Type == MdxToken.TokenType.UnquotedString
					&& m_nameSpaces.Contains(MdxToken.TokenValue(parent.Children[ii], ref validateInfo.m_expression))
					&& parent.Children.Count > (ii + 2)
					&& parent.Children[ii + 1].Type == MdxToken.TokenType.Dot
					&& parent.Children[ii + 2].Type == MdxToken.TokenType.Function) {
					// The function's span is stretched back over the prefix so colouring and
					// position lookups cover the whole "IX.F" text.
					parent.Children[ii + 2].TokenStart = parent.Children[ii].TokenStart;
					parent.Children[ii].Parent = null;
					parent.Children[ii + 1].Parent = null;
					// Collapsing right away moves the function into slot ii, so the loop goes on
					// with the child after it.
					parent.CollapseChildren();
				}
			}
		}

		/// <summary>
		/// Joins runs of MdxExpression children into one token by stretching the first token's end
		/// and detaching the rest. For E1 . E2 . E3, each dot is absorbed while noDot is true and
		/// the following expression while it is false, so the result is one token from E1 to E3.
		/// </summary>
		private void AggregateMdxExpressions(ValidateInfo validateInfo, MdxToken parent) {
			bool mdx = false;
			bool noDot = false;
			MdxToken newMdxExpression = null;
			for (int kk = 0; kk < parent.Children.Count; kk++) {
				// noDot true means the composite just ended on an expression, so a dot may come
				// next.
				if (mdx == false && parent.Children[kk].Type == MdxToken.TokenType.MdxExpression) {
					// Begin the new composite expression
					newMdxExpression = parent.Children[kk];
					noDot = true;
					mdx = true;
				} else if (mdx == true && noDot != false && parent.Children[kk].Type == MdxToken.TokenType.Dot && kk < parent.Children.Count - 1 && parent.Children[kk + 1].Type == MdxToken.TokenType.MdxExpression) {
					// merge a dot separated expression into the new composite expression
					newMdxExpression.TokenEnd = parent.Children[kk].TokenEnd;
					parent.Children[kk].Parent = null;
					noDot = false;
				} else if (mdx == true && noDot == false && parent.Children[kk].Type == MdxToken.TokenType.MdxExpression && MdxToken.TokenValue(parent.Children[kk], ref validateInfo.m_expression).StartsWith("&")) {
					// merge a member key into the new composite expression
					newMdxExpression.TokenEnd = parent.Children[kk].TokenEnd;
					parent.Children[kk].Parent = null;
				} else if (mdx == true && noDot == false && parent.Children[kk].Type == MdxToken.TokenType.MdxExpression) {
					// merge a space separated expression into the new composite expression, most likely calculated members
					newMdxExpression.TokenEnd = parent.Children[kk].TokenEnd;
					parent.Children[kk].Parent = null;
					noDot = true;
				} else {
					// we have finished adding to the composite expression
					mdx = false;
					newMdxExpression = null;
					noDot = false;
				}
			}
			parent.CollapseChildren();
		}

		private void RemoveComments(ValidateInfo validateInfo, MdxToken parent) {
			// Comment tokens are moved to validateInfo.m_comments, the list shared with the
			// caller, where Validate and Colorize handle them apart from the tree.
			for (int jj = 0; jj < parent.Children.Count; jj++) {
				if (parent.Children[jj].Type == MdxToken.TokenType.Comment) {
					// moves comments into their own MdxToken list, out of the way
					validateInfo.m_comments.Add(parent.Children[jj]);
					parent.Children[jj].Parent = null;
					// CollapseChildren runs right after each removal, and the loop index is stepped
					// back, so the child that moves into this slot is examined next.
					parent.CollapseChildren();
					jj--;
				}
			}
		}

		/// <summary>Collapses expressions with corresponding mathops</summary>
		/// <param name="validateInfo">The state of the expression being parsed</param>
		/// <param name="parent">The parent token who's children will be collapsed</param>
		/// <param name="tokenValue">The token value of the first operator for left to right collapsing</param>
		/// <returns><c>True</c> if the children had to be collapsed, <c>False</c> otherwise</returns>
		private bool Collapse(ValidateInfo validateInfo, MdxToken parent, string tokenValue) {
			// With fewer than three children no operator can have two operands.
			if (parent.Children.Count < 3) {
				return false;
			}
			// The scan skips the first and last child so every operator checked has a neighbour on
			// both sides; a leading or trailing operator is never joined.
			for (int ii = 1; ii < parent.Children.Count - 1; ii++) {
				// Token text is lower-cased, so "AND" matches the "and" pass.
				if (MdxToken.TokenValue(parent.Children[ii], ref validateInfo.m_expression).ToLower() == tokenValue) {
					// An operator that already has children was joined earlier and is skipped.
					if ((parent.Children[ii].Children == null) || (parent.Children[ii].Children.Count == 0)) {
						// Operators next to an unquoted string or a single quote are left alone,
						// so keywords and quoted fragments never become operands.
						if (parent.Children[ii - 1].Type != MdxToken.TokenType.UnquotedString && parent.Children[ii - 1].Type != MdxToken.TokenType.SingleQuote && parent.Children[ii + 1].Type != MdxToken.TokenType.UnquotedString && parent.Children[ii + 1].Type != MdxToken.TokenType.SingleQuote) {
							parent.Children[ii].AddChild(parent.Children[ii - 1]);
							parent.Children[ii].AddChild(parent.Children[ii + 1]);
							parent.CollapseChildren();
							// Returns after one join because the children list has changed;
							// Normalize loops until this reports false.
							return true;
						}
					}
				}
			}
			return false;
		}

		#endregion

		#region Tokenization

		/// <summary>
		/// Splits an expression token into children, or classifies it when it has no bracket, and
		/// then normalizes the level.
		/// </summary>
		private void Parse(ValidateInfo validateInfo, MdxToken parent) {
			// Fix the expression start and end if this is a 'unidentified expression'
			int tokenStart = parent.TokenStart;
			int tokenEnd = parent.TokenEnd;
            #region Identification of Expression Types
            if (parent.Type == MdxToken.TokenType.Expression) {
				string tokenValue = MdxToken.TokenValue(parent, ref validateInfo.m_expression);
				// The first '(', '{' or '.' separates a function name from its arguments: for
				// "Sum(x, y)" the name is "Sum" and looked up as "sum".
				int idxOfParen = tokenValue.IndexOfAny(new char[] { '(', '{', '.' });
				if (idxOfParen >= 0) {
					string functionName;
					if (idxOfParen == 0) {
						// When the bracket is the first character, that character itself is the
						// name, so "{...}" is looked up as the "{" set function.
						functionName = tokenValue.Substring(0, 1);
					} else {
						functionName = tokenValue.Substring(0, idxOfParen);
					}
					if (m_functionSpecifications.IndexOfKey(functionName.ToLower()) >= 0) {
						parent.FunctionSpecification = m_functionSpecifications[functionName.ToLower()];
						// Only the local read bounds move past the bracket, dropping the closing
						// ')' or '}' when there is one; the token's own span still covers the
						// name.
						tokenStart = tokenStart + idxOfParen + 1;
						if (tokenValue.EndsWith(")") || tokenValue.EndsWith("}")) {
							tokenEnd--;
						}
					} else {
						parent.FunctionSpecification = new FunctionSpecification("Unknown", functionName, null, "Unknown", "", false);
						tokenStart = tokenStart + idxOfParen + 1;
						if (tokenValue.EndsWith(")") || tokenValue.EndsWith("}")) {
							tokenEnd--;
						}
					}
				} else {
					// A bare name that is a known function, such as the name after a dot, gets its
					// specification and no children.
					if (m_functionSpecifications.IndexOfKey(tokenValue.ToLower()) >= 0) {
						FunctionSpecification functionSpecification = m_functionSpecifications[tokenValue.ToLower()];
						parent.FunctionSpecification = functionSpecification;
						return;
					} else if (tokenValue.StartsWith("@")) {
						// An '@' word is recorded as a parameter and typed as a string; a lone "@"
						// is typed but not recorded.
						parent.Type = MdxToken.TokenType.QuotedString;
						parent.ReturnType = ReturnType.String;
						if (tokenValue.Length > 1) {
							m_parameters.Add(tokenValue);
						}
						return;
					} else {
						parent.Type = MdxToken.TokenType.UnquotedString;
						// true and false become Boolean LogicOp tokens.
						if (MdxToken.TokenValue(parent, ref validateInfo.m_expression).ToLower() == "true" || MdxToken.TokenValue(parent, ref validateInfo.m_expression).ToLower() == "false") {
							parent.ReturnType = ReturnType.Boolean;
							parent.Type = MdxToken.TokenType.LogicOp;
							return;
						}
						for (int ii = 0; ii < m_logicOps.Length; ii++) {
							if (MdxToken.TokenValue(parent, ref validateInfo.m_expression).ToLower() == m_logicOps[ii]) {
								parent.Type = MdxToken.TokenType.LogicOp;
							}
						}
						// Only strings still unquoted after the logic test are mapped to aliases.
						if (parent.Type == MdxToken.TokenType.UnquotedString && m_aliasMode == AliasMode.Spreadsheet) {
							m_aliasManager.MapToken(parent, ref validateInfo.m_expression);
						}
						return;
					}
				}
			}
            #endregion
            // ReadToken lifts this index up to tokenStart, so a function's name is skipped and
            // only its arguments are read.
            int current = parent.TokenStart;
            #region Token Validation
            MdxToken token = null;
            // The previous token is passed so ReadToken can tell a sign from a binary '+' or '-'.
            while ((token = ReadToken(ref validateInfo.m_expression, tokenStart, tokenEnd, ref current, token)) != null) {
                parent.AddChild(token);
                if (token.Type == MdxToken.TokenType.Expression) {
                    // Nested expressions are parsed, and so normalized, as soon as they are read,
                    // before the next sibling.
                    Parse(validateInfo, token);
                }
            }
            #endregion
			// Normalize runs only once this level's children have all been read.
			Normalize(validateInfo, parent);
		}

		private static void EatSpace(ref int textIndex, ref string expression) {
			// Stops at the end of the string, not at highBound, so callers check highBound again
			// afterwards.
			while (textIndex < expression.Length && m_whiteSpace.IndexOf(expression[textIndex]) >= 0) {
				textIndex++;
			}
		}

        #region Token Identification Logic

        /// <summary>
        /// Reads one token between the bounds, moves currentIndex past it, and returns null when
        /// nothing is left.
        /// </summary>
        private static MdxToken ReadToken(ref string expression, int lowBound, int highBound, ref int currentIndex, MdxToken prevToken) {
			// check for terminating condition
			if (currentIndex > highBound) {
				return null;
			}
			if (currentIndex < lowBound) {
				currentIndex = lowBound;
			}
			MdxToken token = null;
			int tempIndex = currentIndex;
			EatSpace(ref currentIndex, ref expression);
			// Only whitespace remained, so null is returned and Parse's read loop ends.
			if (currentIndex > highBound) {
				return token;
			}
			// check for comments
			if (currentIndex < highBound) {
				string twoString = expression.Substring(currentIndex, 2);
				if (twoString == "/*") {
					int commentIndex = expression.IndexOf("*/", currentIndex + 2);
					if (commentIndex > 0) {
						commentIndex++;
					} else {
						commentIndex = highBound;
					}
					token = new MdxToken(currentIndex, commentIndex, MdxToken.TokenType.Comment);
					currentIndex = commentIndex + 1;
					return token;
				} else if (twoString == "--") {
					// A line comment ends at the newline, which is part of its span, or at
					// highBound.
					int commentIndex = expression.IndexOf("\n", currentIndex + 2);
					if (commentIndex < 0) {
						commentIndex = highBound;
					}
					token = new MdxToken(currentIndex, commentIndex, MdxToken.TokenType.Comment);
					currentIndex = commentIndex + 1;
					return token;
				}
			}
			// define a floating point number
			if (m_numberChars.IndexOf(expression[currentIndex]) >= 0) {
				int localIndex = currentIndex;
				// Takes the longest run of digits and dots; "12.5)" yields "12.5", while a run
				// that does not parse, such as "1.2.3", resets the index so the text is read
				// another way below.
				while (currentIndex < highBound && m_numberChars.IndexOf(expression[currentIndex + 1]) >= 0) {
					currentIndex++;
				}
				double d;
				if (double.TryParse(expression.Substring(localIndex, currentIndex - localIndex + 1), out d)) {
					token = new MdxToken(localIndex, currentIndex, MdxToken.TokenType.ValueExpression);
					currentIndex++;
					return token;
				} else {
					currentIndex = localIndex;
				}
			}
			// define binary mathematical operators
			if (m_mathop.IndexOf(expression[currentIndex]) >= 0) {
				if (expression[currentIndex] == '+' || expression[currentIndex] == '-') {
					// A sign opens a number only at the start of the range or after another math
					// operator: in "3 * - 2", the text "- 2" becomes one value.
					if (prevToken == null || prevToken.Type == MdxToken.TokenType.MathOp) {
						int localIndex = currentIndex;
						currentIndex++;
						// Whitespace between the sign and the digits is allowed; it is removed
						// before TryParse.
						EatSpace(ref currentIndex, ref expression);
						while (currentIndex < highBound && m_numberChars.IndexOf(expression[currentIndex + 1]) >= 0) {
							currentIndex++;
						}
						if (expression.Length > currentIndex - localIndex) {
							// A sign that is the last character of the whole expression is
							// returned as an operator.
							if (localIndex == (expression.Length - 1)) {
								token = new MdxToken(localIndex, localIndex, MdxToken.TokenType.MathOp);
								currentIndex++;
								return token;
							} else {
								double d;
								if (double.TryParse(expression.Substring(localIndex, currentIndex - localIndex + 1).Replace(" ", ""), out d)) {
									token = new MdxToken(localIndex, currentIndex, MdxToken.TokenType.ValueExpression);
									currentIndex++;
									return token;
								} else {
									// Not a signed number, e.g. "-[x]"; when no whitespace came
									// before the sign, the sign alone becomes a one-character
									// TokenError, which the root check still reads as "-".
									currentIndex = localIndex;
									if (currentIndex == tempIndex) {
										token = new MdxToken(currentIndex, currentIndex, MdxToken.TokenType.TokenError);
										currentIndex++;
									}
									return token;
								}
							}
						} else {
							token = new MdxToken(localIndex, localIndex, MdxToken.TokenType.MathOp);
							currentIndex++;
							return token;
						}
					}
				}
				// Any other math character is a one-character binary operator.
				token = new MdxToken(currentIndex, currentIndex, MdxToken.TokenType.MathOp);
				currentIndex++;
				/// define binary comparison operators
			} else if (m_compOp.IndexOf(expression[currentIndex]) >= 0) {
				int localIndex = currentIndex;
				// Takes the full run of '=', '<' and '>' and accepts only the six valid operators;
				// any other run, such as "=>", is read again as an expression.
				while (currentIndex < highBound && m_compOp.IndexOf(expression[currentIndex + 1]) >= 0) {
					currentIndex++;
				}
				string compOp = expression.Substring(localIndex, currentIndex - localIndex + 1);
				if (compOp == "=" || compOp == "<" || compOp == ">" || compOp == "<>" || compOp == "<=" || compOp == ">=") {
					token = new MdxToken(localIndex, currentIndex, MdxToken.TokenType.CompOp);
					currentIndex++;
				} else {
					// default
					currentIndex = localIndex;
					token = ReadExpression(ref expression, lowBound, highBound, ref currentIndex);
				}
				/// define a list seperator
			} else if (expression[currentIndex] == ',') {
				token = new MdxToken(currentIndex, currentIndex, MdxToken.TokenType.Separator);
				currentIndex++;
				/// define a dot seperator
			} else if (expression[currentIndex] == '.') {
				token = new MdxToken(currentIndex, currentIndex, MdxToken.TokenType.Dot);
				currentIndex++;
				/// define a quoted string
			} else if (expression[currentIndex] == '\"') {
				int localIndex = currentIndex;
				bool first = true;
				currentIndex++;
				// Scans up to and including the next double quote; an unclosed string runs to
				// highBound.
				while (currentIndex < highBound && first != false) {
					if (expression[currentIndex] == '"') {
						first = false;
					}
					currentIndex++;
				}
				// Reaching highBound without a closing quote takes the last character too, so the
				// span still reaches the end of the range.
				if (currentIndex == highBound) {
					currentIndex++;
				}
				token = new MdxToken(localIndex, currentIndex - 1, MdxToken.TokenType.QuotedString);
				/// define a single quoted string
			} else if (expression[currentIndex] == '\'') {
				// A single quote is its own token; Collapse refuses operators next to one.
				token = new MdxToken(currentIndex, currentIndex, MdxToken.TokenType.SingleQuote);
				currentIndex++;
				/// define a bracketed string
			} else if (expression[currentIndex] == '[' || (currentIndex < highBound && expression.Substring(currentIndex, 2) == "&[")) {
				int localIndex = currentIndex;
				int bracketDepth = 1;
				if (currentIndex < highBound && expression.Substring(currentIndex, 2) == "&[") {
					currentIndex++;
				}
				currentIndex++;
				// Depth counting lets nested brackets stay in one token: "[a[b]]" goes 1, 2, 1, 0
				// and ends after the last ']'.
				while (currentIndex <= highBound && bracketDepth > 0) {
					if (expression[currentIndex] == '[') {
						bracketDepth++;
					} else if (expression[currentIndex] == ']') {
						bracketDepth--;
					}
					currentIndex++;
				}
				if (bracketDepth == 0) {
					token = new MdxToken(localIndex, currentIndex - 1, MdxToken.TokenType.BracketedString);
				} else {
					// Brackets never closed within the range give an UnbracketedString up to
					// highBound.
					token = new MdxToken(localIndex, currentIndex - 1, MdxToken.TokenType.UnbracketedString);
				}
				/// default case, this is a non-functional mdx operator
			} else {
				token = ReadExpression(ref expression, lowBound, highBound, ref currentIndex);
				// The word null, in any case, gets the Null type, which IsCompatible accepts for
				// value and member bases.
				if (MdxToken.TokenValue(token, ref expression).ToLower() == "null") {
					token.ReturnType = ReturnType.Null;
				}
			}
			// If nothing was consumed, a one-character TokenError is returned so the read loop
			// always moves forward.
			if (currentIndex == tempIndex) {
				token = new MdxToken(currentIndex, currentIndex, MdxToken.TokenType.TokenError);
				currentIndex++;
			}
			return token;
		}

		/// <summary> Reads a non-functional mdx operator and simply ensures it is not broken up improperly.</summary>
		private static MdxToken ReadExpression(ref string expression, int lowBound, int highBound, ref int currentIndex) {
			int tempIndex = currentIndex;
			bool parseEscapedLevel = false;
			bool parseEscapedMember = false;
			int parenCount = 0;
			int braceCount = 0;
			while (currentIndex<highBound &&
				(m_expressionTerminators.IndexOf(expression[currentIndex]) < 0 || 
				parseEscapedLevel || parseEscapedMember || parenCount > 0 || braceCount > 0)) {
				char character=expression[currentIndex];
				if (character == '{') {
					braceCount++;
				}
				if (character == '}') {
					braceCount--;
				}
				if (character == '(') {
					parenCount++;
				}
				if (character == ')') {
					parenCount--;
				}
				// This flag is true only for the one character after a '"', so that character
				// cannot end the expression and a '[' there does not open a bracket.
				if (character == '\"' && !parseEscapedLevel) {
					parseEscapedLevel = true;
				} else {
					parseEscapedLevel = false;
				}
				if (character == '[' && !parseEscapedMember && !parseEscapedLevel) {
					parseEscapedMember = true;
				}
				if (character == ']') {
					if (parseEscapedMember && !parseEscapedLevel) {
						parseEscapedMember = false;
					}
				}
				currentIndex++;
			}
			// The loop never examines highBound itself, so the last character is added here unless
			// it is whitespace or a single quote.
			if (currentIndex == highBound) {
				if (m_whiteSpace.IndexOf(expression[currentIndex]) < 0 && expression[currentIndex] != '\'') {
					currentIndex++;
				}
			}
			// If nothing was read, the end comes before the start and the token is empty.
			MdxToken returnToken = new MdxToken(tempIndex, currentIndex - 1, MdxToken.TokenType.Expression);
			return returnToken;
		}
        #endregion
        #endregion

		#region Function Specification Loader
		/// <summary>Loads the functions specificied in the given XmlDocument</summary>
		/// <param name="xmlDoc">The XmlDocument to load the FunctionSpecifications from</param>
		internal void LoadFunctionSpecifications(XmlDocument xmlDoc) {
			XmlElement root = xmlDoc.DocumentElement;
			// Each child of the root is a library named by its element name; a library seen again
			// is extended, not replaced.
			foreach (XmlElement library in root.ChildNodes) {
				string libraryName = library.Name;
				SortedList<string, FunctionSpecification> functionLibrary;
				if (m_functionLibraries.ContainsKey(libraryName)) {
					functionLibrary = m_functionLibraries[libraryName];
				} else {
					functionLibrary = new SortedList<string, FunctionSpecification>();
					m_functionLibraries.Add(libraryName, functionLibrary);
				}
				foreach (XmlElement specification in library.ChildNodes) {
					FunctionSpecification newSpecification = null;
					bool visible = true;
					// visible defaults to true when the attribute is empty; any other text must
					// parse as a Boolean or an exception reaches the constructor's handler.
					if (specification.GetAttribute("visible") != null && specification.GetAttribute("visible") != "") {
						visible = bool.Parse(specification.GetAttribute("visible"));
					}
					// A FunctionSpecification element is one prototype named by "name"; a
					// FunctionSpecificationList gives one prototype per child, named by
					// "functionName".
					if (specification.Name == "FunctionSpecification") {
						FunctionPrototype prototype = new FunctionPrototype();
						prototype.Load(specification);
						newSpecification = new FunctionSpecification(libraryName, specification.GetAttribute("name"), new FunctionPrototype[] { prototype }, specification.GetAttribute("functionGroup"), specification.GetAttribute("description"), visible);
					} else if (specification.Name == "FunctionSpecificationList") {
						FunctionPrototype[] prototypes = new FunctionPrototype[specification.ChildNodes.Count];
						int i = 0;
						foreach (XmlElement prototypeSpecification in specification.ChildNodes) {
							prototypes[i] = new FunctionPrototype();
							prototypes[i].Load(prototypeSpecification);
							i++;
						}
						newSpecification = new FunctionSpecification(libraryName, specification.GetAttribute("functionName"), prototypes, specification.GetAttribute("functionGroup"), specification.GetAttribute("description"), visible);
					} else {
						throw new Exception("LoadFunctionSpecifications - Unknown element: " + specification.Name);
					}
					// A name already loaded from any library takes the new prototypes it does not
					// already have, so the global table keeps the first specification object with
					// all prototypes merged.
					if (m_functionSpecifications.ContainsKey(newSpecification.Name.ToLower())) {
						FunctionSpecification oldSpecification = m_functionSpecifications[newSpecification.Name.ToLower()];
						for (int i = 0; i < newSpecification.Prototypes.Length; i++) {
							if (!oldSpecification.ContainsPrototype(newSpecification.Prototypes[i])) {
								oldSpecification.AddPrototype(newSpecification.Prototypes[i]);
							}
						}
					} else {
						m_functionSpecifications.Add(newSpecification.Name.ToLower(), newSpecification);
					}
					// The library table stores the new specification with only its own prototypes;
					// Add throws on a name repeated within one library.
					functionLibrary.Add(newSpecification.Name.ToLower(), newSpecification);
				}
			}
		}
		#endregion

		#region Enhancement

		internal string Enhance(string expression) {
			// The text is parsed again only when it differs from the last parsed expression. That
			// parse runs on this thread, as in test mode, because the keywords are read from its tree.
			if (m_validateInfo.m_expression == null || expression != m_validateInfo.m_expression) {
				bool test = m_test;
				m_test = true;
				try {
					Parse(expression);
				} finally {
					m_test = test;
				}
			}
			// Keyword characters are replaced one for one, so the result is as long as the input;
			// Parse trims only at the end, so token offsets still index this array.
			char[] characters = expression.ToCharArray();
			if (m_validateInfo.m_tokens != null) {
				Enhance(ref characters, m_validateInfo.m_tokens);
			}
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			for (int ii = 0; ii < characters.Length; ii++) {
				stringBuilder.Append(characters[ii]);
			}
			return stringBuilder.ToString();
		}

		internal void Enhance(ref char[] chars, MdxToken parent) {
			// Keyword type is set by Validate, which ran on this thread during the reparse above;
			// each character is upper-cased on its own.
			if (parent.Type == MdxToken.TokenType.Keyword && m_keywords.Contains(MdxToken.TokenValue(parent, ref m_validateInfo.m_expression).ToUpper())) {
				for (int ii = parent.TokenStart; ii <= parent.TokenEnd; ii++) {
					chars[ii] = chars[ii].ToString().ToUpper().ToCharArray()[0];
				}
			}
			// Children are visited whatever type the parent has, so keywords at any depth are
			// reached.
			if (parent.Children != null && parent.Children.Count > 0) {
				for (int ii = 0; ii < parent.Children.Count; ii++) {
					Enhance(ref chars, parent.Children[ii]);
				}
			}
		}
		#endregion

		#region Colorization
		internal void Colorize(CodeEditBox editControl) {
			if (m_validateInfo.m_tokens != null) {
				// Colouring works by selecting each token's span and setting its colour, so the
				// user's selection is saved here and put back afterwards.
				int oldSelectionStart = editControl.SelectionStart;
				int oldSelectionLength = editControl.SelectionLength;
				Colorize(editControl, m_validateInfo.m_tokens);
				// Comments are outside the tree and are painted after it.
				for (int ii = 0; ii < m_validateInfo.m_comments.Count; ii++) {
					Colorize(editControl, m_validateInfo.m_comments[ii]);
				}
				editControl.SelectionStart = oldSelectionStart;
				editControl.SelectionLength = oldSelectionLength;
			}
		}

		/// <summary>
		/// Paints one token, then its children; children come later and override the parent's
		/// colour and underline on their own spans.
		/// </summary>
		private void Colorize(CodeEditBox editControl, MdxToken token) {
			switch (token.Type) {
				case MdxToken.TokenType.Comment:
					editControl.SelectionStart = token.TokenStart;
					editControl.SelectionLength = token.TokenLength;
					editControl.SelectionColor = editControl.MdxEditControl.CommentColor;
					break;
				case MdxToken.TokenType.Keyword:
					editControl.SelectionStart = token.TokenStart;
					editControl.SelectionLength = token.TokenLength;
					editControl.SelectionColor = editControl.MdxEditControl.KeywordColor;
					break;
				case MdxToken.TokenType.Function:
					// For a named function only the name is coloured, up to the first '(' or else
					// the name's length, leaving its arguments to their own tokens.
					if (token.FunctionSpecification.Name.Length > 1) {
						editControl.SelectionStart = token.TokenStart;
						if (MdxToken.TokenValue(token, ref m_validateInfo.m_expression).IndexOf("(")>=0) {
							editControl.SelectionLength = MdxToken.TokenValue(token, ref m_validateInfo.m_expression).IndexOf("(");
						} else {
							editControl.SelectionLength = token.FunctionSpecification.Name.Length;
						}
						editControl.SelectionColor = editControl.MdxEditControl.FunctionColor;
					} else if (token.FunctionSpecification.Name == "{") {
						editControl.SelectionStart = token.TokenStart;
						editControl.SelectionLength = token.FunctionSpecification.Name.Length;
						editControl.SelectionColor = editControl.MdxEditControl.SetColor;
						editControl.SelectionStart = token.TokenEnd;
						editControl.SelectionLength = 1;
						editControl.SelectionColor = editControl.MdxEditControl.SetColor;
					}
					break;
				case MdxToken.TokenType.QuotedString:
					editControl.SelectionStart = token.TokenStart;
					editControl.SelectionLength = token.TokenLength;
					editControl.SelectionColor = editControl.MdxEditControl.StringColor;
					break;
				case MdxToken.TokenType.LogicOp:
					editControl.SelectionStart = token.TokenStart;
					editControl.SelectionLength = token.TokenLength;
					editControl.SelectionColor = editControl.MdxEditControl.KeywordColor;
					break;
				case MdxToken.TokenType.CompOp:
					editControl.SelectionStart = token.TokenStart;
					editControl.SelectionLength = token.TokenLength;
					editControl.SelectionColor = editControl.MdxEditControl.TextColor;
					break;
				default:
					editControl.SelectionStart = token.TokenStart;
					editControl.SelectionLength = token.TokenLength;
					editControl.SelectionColor = editControl.MdxEditControl.TextColor;
					break;
			}
			// The underline follows the error level: None clears it, Error is a red wave and
			// Warning a dark gray wave.
			if (token.ErrorFlag == MdxToken.ErrorType.None) {
				editControl.SelectionUnderlineStyle = UnderlineStyle.None;
			} else if (token.ErrorFlag == MdxToken.ErrorType.Error) {
				editControl.SelectionUnderlineStyle = UnderlineStyle.Wave;
				editControl.SelectionUnderlineColor = UnderlineColor.Red;
			} else if (token.ErrorFlag == MdxToken.ErrorType.Warning) {
				editControl.SelectionUnderlineStyle = UnderlineStyle.Wave;
				editControl.SelectionUnderlineColor = UnderlineColor.DarkGray;
			}
			if (token.Children != null && token.Children.Count > 0) {
				for (int ii = 0; ii < token.Children.Count; ii++) {
					Colorize(editControl, token.Children[ii]);
				}
			}
		}
		#endregion

		#region Token Display
		/// <summary>
		/// Collects every token whose span covers the position, outer tokens before inner, from the
		/// most recent tree.
		/// </summary>
		internal System.Collections.Generic.List<MdxToken> TokensAtPosition(int position) {
			System.Collections.Generic.List<MdxToken> tokens = new System.Collections.Generic.List<MdxToken>();
			if (m_validateInfo.m_tokens!=null) {
				TokensAtPosition(tokens, m_validateInfo.m_tokens, position);
			}
			return tokens;
		}


		private void TokensAtPosition(System.Collections.Generic.List<MdxToken> tokenList, MdxToken token, int position) {
			// Function tokens longer than two characters are matched against the range start to
			// start plus length minus one; other tokens use TokenStart to TokenEnd.
			if (token.Type == MdxToken.TokenType.Function && token.TokenLength - 1 > 1) {
				if (position >= token.TokenStart && position <= (token.TokenStart + token.TokenLength - 1)) {
					tokenList.Add(token);
				}
			} else if (position >= token.TokenStart && position <= token.TokenEnd) {
				tokenList.Add(token);
			}
			// Every child is visited whether or not its parent matched.
			if (token.Children != null && token.Children.Count > 0) {
				for (int ii = 0; ii < token.Children.Count; ii++) {
					TokensAtPosition(tokenList, token.Children[ii], position);
				}
			}
		}
		#endregion
	}
}
