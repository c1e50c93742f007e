/*
 * Turns function expressions such as CellValue(...) or Now() into Function objects bound to the
 * document given at construction, and expands every fn{...} marker in a text into the value of the
 * function inside it. ParseDocText finds each marker and its closing brace, hands the text between
 * them to Parse, and splices the evaluated result back into the output. Parse splits off the name
 * and the argument list, calls ParseParameters to split and type the arguments, checks counts and
 * types for each function, and builds the matching Function. A parse failure inside a marker is
 * written into the text as {message} and expansion continues.
 */
using System;

using CYNEZA.DocModel;

namespace CYNEZA.DocFunctions
{
	public class Parser
	{
		/// <summary>
		/// Source of the document or section handed to each Function that Parse builds.
		/// </summary>
		Document m_document;
		public Parser(Document document)
		{
			m_document = document;
		}
		
		/// <summary>
		/// The name is the text before the first '(' and the arguments are the text between it and
		/// the last ')', so nested parentheses stay inside the argument list. The name is matched
		/// case-insensitively, and a name that matches no case leaves function null, which ends in
		/// the 'Invalid Function!' exception.
		/// </summary>
		public CYNEZA.DocModel.Function Parse(string expression)
		{
			CYNEZA.DocModel.Function function=null;
			string functionName = null;
			string functionParameters = null;
			object[] parameters;

			int index = expression.IndexOf('(');
			int rbrack = expression.LastIndexOf(')');
			
			// Throws when either parenthesis is missing, or when ')' is the very first character.
			if(index<0 || rbrack<=0)
				throw new ParsingException();
			functionName = expression.Substring(0, index);
			functionParameters = expression.Substring(index+1, rbrack-index-1);
			switch (functionName.ToLower())
			{	
				case "cellvalue":
				{
					parameters= ParseParameters(functionParameters);
					if (parameters.Length<6) 
					{
						throw new ParsingException("Incorrect number of parameters passed to the CellValue function. The function requires at least 6 parameters");
					}
					if (parameters[0].GetType() != typeof(string))
					{
						throw new ParsingException("Parameter 1 passed to the CellValue function should be a string. The function prototype is CellValue(string, bool, string, string, string, <string>)");
					}
					if (parameters[1].GetType() != typeof(bool))
					{
						throw new ParsingException("Parameter 2 passed to the CellValue function should be a boolean. The function prototype is CellValue(string, bool, string, string, string, <string>)");
					}
					if (parameters[2].GetType() != typeof(string))
					{
						throw new ParsingException("Parameter 3 passed to the CellValue function should be a string. The function prototype is CellValue(string, bool, string, string, string, <string>)");
					}
					if (parameters[3].GetType() != typeof(string))
					{
						throw new ParsingException("Parameter 4 passed to the CellValue function should be a string. The function prototype is CellValue(string, bool, string, string, string, <string>)");
					}
					// Every argument from the fifth onwards is cast to string and passed as an
					// array; for CellValue("a", true, "b", "c", "d", "e") this array is {d, e}.
					string[] parameters2 = new string[parameters.Length-4];
					for (int i = 4 ; i < parameters.Length; i++)
					{
						parameters2[i-4]= (string)parameters[i];
					}
					// The constructor takes the third and fourth arguments first, then the first
					// and second, then the trailing array.
					function = new CellValue(m_document, (string)parameters[2], 
						(string)parameters[3], (string)parameters[0], (bool)parameters[1],
						parameters2); 
					break;
				}
				
				case "createdate":
				{
					parameters = ParseParameters(functionParameters);
					if (parameters.Length> 1)
					{
						throw new ParsingException("Incorrect number of parameters passed to the CreateDate function. The function requires either 0 or 1 parameter.");
					}
					else if (parameters.Length==0 || functionParameters.Trim().Length==0)
					{
						// Reached for CreateDate(): ParseParameters returns one empty string
						// rather than an empty array, so the trimmed-length test on the raw
						// argument text is what selects the no-argument constructor.
						function = new CreateDate(m_document.Section.Document);
					}
					else 
					{
						function = new CreateDate(m_document.Section.Document, (string)parameters[0]);
					}
					break;
				}

				case "dimselection":
				{
					parameters = ParseParameters(functionParameters);
					if (parameters.Length!=2)
					{
						throw new ParsingException("Incorrect number of parameters passed to the DimSelection function. The function prototype is DimSelection(string, string)");
					}

					if (parameters[0].GetType()!=typeof(string))
					{
						throw new ParsingException("Parameter 1 passed to the DimSelection function should be a string. The function prototype is DimSelection(string, string)");
					}
					if (parameters[1].GetType()!=typeof(string))
					{
						throw new ParsingException("Parameter 2 passed to the DimSelection function should be a string. The function prototype is DimSelection(string, string)");
					}
					function = new DimSelection(m_document.Section, (string)parameters[0], (string)parameters[1]);
					break;
				}
				
				case "memberproperty":
				{
					parameters = ParseParameters(functionParameters);
					if (parameters.Length!=5)
					{
						throw new ParsingException("Incorrect number of parameters passed to the MemberProperty function. The function requires 5 parameters.");
					}
					function = new MemberProperty(m_document, (string)parameters[0], (string)parameters[1], (string)parameters[2], (string)parameters[3], (bool)parameters[4]);
					break;
				}

				case "mdxexpression":
				{
					parameters = ParseParameters(functionParameters);
					// Three or four arguments choose between the two MdxExpression constructors;
					// any other count is rejected.
					if (parameters.Length!=3)
					{
						if (parameters.Length==4)
						{
							function = new MdxExpression(m_document, (string)parameters[0], (string)parameters[1], (string)parameters[2], (string)parameters[3]);
						}
						else
						{
							throw new ParsingException("Incorrect number of parameters passed to the MdxExpression function. The function requires either 3 or 4 parameters.");
						}
						
					}
					else
					{
						function = new MdxExpression(m_document, (string)parameters[0], (string)parameters[1], (string)parameters[2]);
					}
					break;
				}

				case "now":
				{
					parameters = ParseParameters(functionParameters);
					if (parameters.Length> 1)
					{
						throw new ParsingException("Incorrect number of parameters passed to the Now function. The function requires either 0 or 1 parameter.");
					}
					else if (parameters.Length==0 || functionParameters.Trim().Length==0)
					{
						// Same empty-argument handling as CreateDate.
						function = new Now();
					}
					else
					{
						function = new Now((string)parameters[0]);
					}
					break;
				}

				// PageNumber and SectionName ignore whatever arguments are written.
				case "pagenumber":
				{
					function = new PageNumber(m_document.Section);
					break;
				}
					
				case "sectionname":
				{
					function = new SectionName(m_document.Section);
					break;
				}
			}

			if (function!=null)
			{
				return function;
			}
			throw new ParsingException("Invalid Function!");
		}

		/// <summary>
		/// Splits an argument list on commas that lie outside double quotes, then gives each piece
		/// a type: a number becomes a double, true or false becomes a bool, and anything else
		/// becomes a string with its quotes stripped and its ends trimmed. For example, 3, "a,b",
		/// true gives {3.0, a,b, true}, while a quoted "5" stays the string 5 because the quote
		/// characters make the number parse fail.
		/// </summary>
		private object[] ParseParameters(string expression)
		{			
			// Replace all escaped (\") parameters with &quote;
			expression = expression.Replace("\\\"", "&quot;");

			// first we determine where the splits should be
			char[] characters = expression.ToCharArray();
			bool inString=false;
			for (int i=0 ; i< expression.Length; i++)
			{
				if (characters[i]=='"')
				{
					// Escaped quotes have already been swapped out, so only unescaped quotes
					// toggle the in-string state.
					inString=!inString;
				}
				if (characters[i]==',' && !inString)
				{							
					// A marker character is swapped in so that the single Split below cuts only at
					// commas outside strings.
					characters[i]='|';
				}
			}
					
			string expression2 = new string(characters);
			string[] strParameters = expression2.Split('|');
			object[] parameters = new object[strParameters.Length];   
			for (int i =0 ; i< strParameters.Length; i++)
			{
				try
				{
					double doubleValue;
					bool boolValue;
					// The number test runs first, so an unquoted 1 becomes a double and never a
					// bool or string; the parse uses the current culture.
					if (double.TryParse(strParameters[i], out doubleValue))
					{
						parameters[i]= doubleValue;
					}
					else if (bool.TryParse(strParameters[i], out boolValue))
					{
						parameters[i]= boolValue;
					}
					else
					{
						// &quot; is turned back into a plain quote only after the delimiting
						// quotes are removed, so escaped quotes survive into the value.
						parameters[i] = strParameters[i].Replace("\"", "").TrimStart().TrimEnd().Replace("&quot;", "\"");
					}
				}
				catch(FormatException)
				{
					parameters[i] = strParameters[i].Replace("\"", "").TrimStart().TrimEnd().Replace("&quot;", "\"");
				}					
			}
			
			return parameters;		
		}

		/// <summary>
		/// Copies the text up to each fn{ marker, then scans forward for the '}' that closes it.
		/// Example: "Page fn{PageNumber()} of 3" yields "Page ", then the evaluated page number,
		/// then " of 3".
		/// </summary>
		public string ParseDocText(string expression)
		{
			int index=expression.IndexOf("fn{", 0);
			// Position of the previous closing brace; starting at -1 makes the first copied slice
			// begin at 0.
			int nextmatch=-1;
			if (index<0)
			{
				// Text with no marker is returned unchanged.
				return expression;
			}
			string output="";
			
			while(index>=0)
			{
				output += expression.Substring(nextmatch+1, index-nextmatch-1);
				// find the closing tag
				// we track whether we are in a string because a } character inside a string does not close the tag
				// parentheses are counted outside strings and brackets; the closing } is only accepted once they balance
				bool found=false;
				int x = index + 1;
				int parancount=0;
				int bracketcount=0;
				int quotecount=0;
				// A '}' closes the marker only when it sits outside quotes and square brackets and
				// all parentheses are balanced; parentheses and quotes inside square brackets are
				// not counted.
				while(!found && x < expression.Length)
				{
					if (expression[x]=='(' && bracketcount==0 && quotecount==0)
					{
						parancount++;
					}
					else
						if (expression[x]==')' && bracketcount==0 && quotecount==0)
					{
						parancount--;
					}
					else
						if (expression[x]=='"' && bracketcount==0)
					{
						if (quotecount==0)
						{
							quotecount++;
						}
						else
						{
							quotecount--;
						}
					}
					else
						if (expression[x]=='[')
					{
						bracketcount++;
					}
					else
						if (expression[x]==']')
					{
						bracketcount--;
					}
					else
						if (expression[x]=='}' && parancount==0 && quotecount==0 && bracketcount==0)
					{
						nextmatch=x;
						found=true;
					}
					x++;
				}

				// nextmatch moves past index only when a closing brace was found.
				if (nextmatch>index)
				{
					try
					{
						// Passes only the text between "fn{" and the closing brace. Exceptions
						// other than ParsingException propagate to the caller.
						CYNEZA.DocModel.Function function = Parse(expression.Substring(index+3, nextmatch-index-3));
						
						if (function.ReturnType()==typeof(string))
							output += (string)function.Evaluate();
						else
							output += function.Evaluate().ToString();
					}
					catch (ParsingException pe)
					{
						output += "{" + pe.Message + "}";
					}
					// Resumes the search after this marker's closing brace.
					index=expression.IndexOf("fn{", nextmatch);
				}
				else
				{
					// An unclosed marker and everything after it are copied verbatim; setting
					// nextmatch to the length skips the tail copy below.
					output+=expression.Substring(index);
					nextmatch=expression.Length;
					index=-1;
				}
			}
			// Appends the literal text after the last closing brace.
			if (nextmatch<expression.Length)
			{
				output+= expression.Substring(nextmatch+1,expression.Length-nextmatch-1);
			}
			return output;
		}
	}
}
