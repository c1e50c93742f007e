/*
 * Checks that a run of child tokens begins with the keywords CELL PROPERTIES and marks recognised
 * cell property names after them as keywords. Scanning walks parent.Children from childIndex,
 * skips whitespace, and writes ErrorFlag, Message and Type directly onto the tokens. Every path
 * returns null, so no further processor is chained from here.
 */
using System;

namespace CYNEZA.Olap.Mdx2
{
    internal class CellPropertiesSyntaxProcessor : SyntaxProcessor
    {
        internal CellPropertiesSyntaxProcessor(MdxParser parser) : base(parser) { }

        /// <summary>
        /// childIndex is passed by reference, so the caller sees where scanning stopped; after a
        /// full property list it equals Children.Count.
        /// </summary>
        internal override SyntaxProcessor Validate(ref string expression, ref MdxToken parent, ref int childIndex)
        {
            // An index already past the end returns before any token is read or flagged.
            if (childIndex > parent.Children.Count - 1)
            {
                return null;
            }
            while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace) childIndex++;
            // After skipping whitespace the list may be exhausted, for example when only trailing
            // spaces remain; no error is recorded in that case.
            if (childIndex > parent.Children.Count - 1)
            {
                return null;
            }

            // CELL must already be typed as a Keyword and is compared case-insensitively, so
            // "cell" also matches.
            if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper() == "CELL")
            {
                // Clearing the flag and message removes any error left on this token by an earlier
                // validation pass.
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
                parent.Children[childIndex].Message = "";
                parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;

                childIndex++;
                // A bare CELL with nothing after it returns without an error on any token.
                if (childIndex > parent.Children.Count - 1)
                {
                    return null;
                }
                while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Whitespace) childIndex++;
                if (childIndex > parent.Children.Count - 1)
                {
                    return null;
                }

                // PROPERTIES is compared case-insensitively through ToUpper.
                if (MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper() == "PROPERTIES")
                {
                    // Unlike CELL, this token's Type is not checked first; it is forced to Keyword
                    // here.
                    parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
                    parent.Children[childIndex].Message = "";
                    parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;

                    childIndex++; // Start of property list
                    // Every remaining child up to the end is visited, including whitespace and
                    // separators. The names are compared exactly, without ToUpper, so "value" is
                    // not matched and stays as it was. Tokens that match nothing are not flagged.
                    while (childIndex < parent.Children.Count)
                    {
                        if (MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "ACTION_TYPE" ||
                            MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "BACK_COLOR" ||
                            MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "CELL_ORDINAL" ||
                            MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "FONT_FLAGS" ||
                            MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "FONT_NAME" ||
                            MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "FONT_SIZE" ||
                            MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "FORE_COLOR" ||
                            MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "FORMAT_STRING" ||
                            MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "FORMATTED_VALUE" ||
                            MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "LANGUAGE" ||
                            MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "UPDATEABLE" ||
                            MdxToken.TokenValue(parent.Children[childIndex], ref expression) == "VALUE")
                        {
                            parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
                            parent.Children[childIndex].Message = "";
                            parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                        }
                        childIndex++;
                    }
                    return null;
                }
                else
                {
                    // The error lands on the first token after CELL that is not PROPERTIES.
                    parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                    parent.Children[childIndex].Message = "Expecting: <CELL PROPERTIES>";
                    return null;
                }
            }
            else
            {
                // The error lands on the first non-whitespace token at childIndex.
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                parent.Children[childIndex].Message = "Expecting: <CELL PROPERTIES>";
                return null;
            }
        }
    }
}
