/*
 * Checks the child tokens of one cell calculation definition and picks the syntax processor that
 * runs next. Validate walks the parent's Children with one shared ref index. It seeks FOR, takes a
 * quoted or unquoted expression, seeks AS and takes a second expression. It then accepts
 * FORMAT_STRING and SOLVE_ORDER properties in either order, handing each to ValidateFormatString
 * or ValidateSolveOrder, which expect the index on their keyword and advance the same index.
 * Errors are set as ErrorFlag and Message on the offending token with a null return, and a
 * following comma, SELECT or CELL CALCULATION decides which processor is returned.
 */
using System;

namespace CYNEZA.Olap.Mdx2
{
    /// <summary>
    /// Takes the parser through the base constructor and passes the inherited m_parser on to each
    /// processor that Validate returns, so the next stage continues with the same parser reference.
    /// </summary>
    class CellCalculationSyntaxProcessor : SyntaxProcessor
    {
        internal CellCalculationSyntaxProcessor(MdxParser parser)
            : base(parser)
        {

        }
        
        /// <summary>
        /// Returns the processor that should take over at the token childIndex is left on, or null
        /// when an error was flagged or the children ran out. TokenValue reads each child's text
        /// out of expression, and because childIndex is passed by ref the caller resumes exactly
        /// where this stopped. Example trace: children FOR, ', e1, ', AS, e2, ',', FORMAT_STRING,
        /// =, ', x, ', SELECT end with FOR and AS marked as Keyword and a SelectSyntaxProcessor
        /// returned, with childIndex just past SELECT.
        /// </summary>
        internal override SyntaxProcessor Validate(ref string expression, ref MdxToken parent, ref int childIndex)
        {

            // This bounds guard comes before most index reads: an index past the last child means
            // the definition stopped early, which is reported by returning null without flagging
            // any token.
            if (childIndex > parent.Children.Count - 1) return null;
            // Tokens typed Unparsed are stepped over wherever the next meaningful token is sought;
            // the same loop follows most advances in this class.
            while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                childIndex++;

            if (childIndex > parent.Children.Count - 1) return null;
            string currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
            // Tokens before FOR are not checked. Each one has any earlier error and message
            // cleared, so nothing ahead of FOR is flagged by this processor. If FOR never appears,
            // the loop runs past the last child and the method returns null.
            while (currentTokenName != "FOR")
            {

                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
                parent.Children[childIndex].Message = "";
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return null;
                currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();

                
            }
            // FOR is marked as a Keyword and cleared of errors before the index moves on to the
            // expression that follows it.
            parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
            parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
            parent.Children[childIndex].Message = "";
            childIndex++;

            if (childIndex > parent.Children.Count - 1) return null;
            while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                childIndex++;

            // Records whether the expression is wrapped in single quotes, so that a matching
            // closing quote can be demanded right after it.
            bool oldIndexQuote = false;

            if (parent.Children[childIndex].Type == MdxToken.TokenType.SingleQuote)
            {
                oldIndexQuote = true;
                
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return null;
                while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                    childIndex++;
            }

            // The expression must be a single child token whose ReturnType is Number or String.
            // Any other token is flagged with the expected-expression message and ends validation.
            if ((parent.Children[childIndex].ReturnType == ReturnType.Number) || (parent.Children[childIndex].ReturnType == ReturnType.String))
            {
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return null;
                while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                    childIndex++;
            }
            else
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                parent.Children[childIndex].Message = "Expected: <Mdx Expression>";
                return null;
            }

            if (childIndex > parent.Children.Count - 1) return null;
            // A quote seen before the expression makes a closing SingleQuote mandatory here.
            // Without an opening quote, no quote is looked for.
            if (oldIndexQuote)
            {
                if (parent.Children[childIndex].Type != MdxToken.TokenType.SingleQuote)
                {
                    parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                    parent.Children[childIndex].Message = "Expected: \"'\"";
                    return null;
                }
                else
                {
                    childIndex++;
                }
            }
            
            if (childIndex > parent.Children.Count - 1) return null;
            while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                childIndex++;


            // Uses the same pattern as the FOR search: tokens up to AS are passed over with their
            // errors cleared, and running out of children returns null.
            currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
            while (currentTokenName != "AS")
            {

                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
                parent.Children[childIndex].Message = "";
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return null;
                currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();

            }
            // AS is marked as a Keyword the same way FOR was, then skipped.
            parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
            parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
            parent.Children[childIndex].Message = "";
            childIndex++;

            if (childIndex > parent.Children.Count - 1) return null;
            while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                childIndex++;

            // The quote flag is reset and reused for the AS expression, which follows the same
            // rule as the FOR expression: an optional quote, a Number or String token, then the
            // matching quote.
            oldIndexQuote = false;

            if (parent.Children[childIndex].Type == MdxToken.TokenType.SingleQuote)
            {
                oldIndexQuote = true;
                
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return null;
                while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                    childIndex++;
            }

            if ((parent.Children[childIndex].ReturnType == ReturnType.Number) || (parent.Children[childIndex].ReturnType == ReturnType.String))
            {
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return null;
                while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                    childIndex++;
            }
            else
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                parent.Children[childIndex].Message = "Expected: <Mdx Expression>";
                return null;
            }

            // Here the check runs on the token the expression step stopped at; a match steps over
            // the closing quote.
            if (oldIndexQuote)
            {
                if (parent.Children[childIndex].Type != MdxToken.TokenType.SingleQuote)
                {
                    parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                    parent.Children[childIndex].Message = "Expected: \"'\"";
                    return null;
                }
                else
                {
                    childIndex++;
                }
            }
            
            if (childIndex > parent.Children.Count - 1) return null;
            while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                childIndex++;

            // After the AS expression only two things are accepted: a comma, which introduces the
            // first property, or a SELECT keyword, which hands over to the select processor.
            // Anything else is flagged as an unexpected token.
            currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
            if ((parent.Children[childIndex].Type == MdxToken.TokenType.Separator) && (currentTokenName == ","))
            {

                childIndex++;
                if (childIndex > parent.Children.Count - 1) return null;
                while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                    childIndex++;
            }
            else if ((parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) && (currentTokenName == "SELECT"))
            {

                // SELECT comes in as a keyword, since MdxParser retypes the words of its keyword
                // list before the syntax processors run; the select processor takes over.
                parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return null;
                while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                    childIndex++;

                return new SelectSyntaxProcessor(m_parser);
            }
            else
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                parent.Children[childIndex].Message = "Unexpected Token.";
                return null;
            }
            
            // Reached only through the comma branch. The first property may be FORMAT_STRING or
            // SOLVE_ORDER, and whichever comes first decides which one may follow it.
            currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
            if ((parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) && (currentTokenName == "FORMAT_STRING"))
            {
                // ValidateFormatString expects childIndex on the FORMAT_STRING keyword and leaves
                // it on the token after the closing quote. It reports failure only through a
                // token's ErrorFlag, so the checks below run on whatever token it stopped at.
                ValidateFormatString(ref expression, ref parent, ref childIndex);
                if (childIndex > parent.Children.Count - 1) return null;
            
                currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                // After FORMAT_STRING, a comma leads on to SOLVE_ORDER, SELECT hands over to the
                // select processor, and CELL starts another definition of this same kind.
                if ((parent.Children[childIndex].Type == MdxToken.TokenType.Separator) && (currentTokenName == ","))
                {

                    childIndex++;
                    if (childIndex > parent.Children.Count - 1) return null;
                    while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                        childIndex++;
                }
                else if ((parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) && (currentTokenName == "SELECT"))
                {

                    parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                    childIndex++;
                    if (childIndex > parent.Children.Count - 1) return null;
                    while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                        childIndex++;

                    return new SelectSyntaxProcessor(m_parser);
                }
                else if ((parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) && (currentTokenName == "CELL"))
                {

                    parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                    childIndex++;
                    if (childIndex > parent.Children.Count - 1) return null;
                    while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                        childIndex++;

                    currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                    // CELL must be followed directly by a CALCULATION keyword. A new
                    // CellCalculationSyntaxProcessor is then returned to validate that next
                    // definition from the token after CALCULATION.
                    if ((parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) && (currentTokenName == "CALCULATION"))
                    {
                        childIndex++;
                        if (childIndex > parent.Children.Count - 1) return null;
                        while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                            childIndex++;

                        return new CellCalculationSyntaxProcessor(m_parser);

                    }
                    else
                    {
                        parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                        parent.Children[childIndex].Message = "Unexpected Token.";
                        return null;
                    }
                                        
                } 
                else
                {
                    parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                    parent.Children[childIndex].Message = "Unexpected Token.";
                    return null;
                }
                                

                // Only SOLVE_ORDER is accepted after the comma that follows FORMAT_STRING.
                currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                if ((parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) && (currentTokenName == "SOLVE_ORDER"))
                {
                    // After the solve order value, control falls through to the final
                    // comma-or-SELECT check at the end of Validate.
                    ValidateSolveOrder(ref expression, ref parent, ref childIndex);

                }
                else
                {
                    parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                    parent.Children[childIndex].Message = "Unexpected Token.";
                    return null;
                }
                
            }
            else if ((parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) && (currentTokenName == "SOLVE_ORDER"))
            {
                // Mirrors the FORMAT_STRING branch with the two properties in the opposite order.
                ValidateSolveOrder(ref expression, ref parent, ref childIndex);
                if (childIndex > parent.Children.Count - 1) return null;
            
                // After SOLVE_ORDER only a comma, which leads to FORMAT_STRING, or SELECT is
                // accepted; CELL CALCULATION is not recognised on this path.
                currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                if ((parent.Children[childIndex].Type == MdxToken.TokenType.Separator) && (currentTokenName == ","))
                {

                    childIndex++;
                    if (childIndex > parent.Children.Count - 1) return null;
                    while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                        childIndex++;
                }
                else if ((parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) && (currentTokenName == "SELECT"))
                {

                    parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                    childIndex++;
                    if (childIndex > parent.Children.Count - 1) return null;
                    while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                        childIndex++;

                    return new SelectSyntaxProcessor(m_parser);
                }
                else
                {
                    parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                    parent.Children[childIndex].Message = "Unexpected Token.";
                    return null;
                }
                
                currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                // Only FORMAT_STRING is accepted after SOLVE_ORDER and its comma.
                if ((parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) && (currentTokenName == "FORMAT_STRING"))
                {
                    // As with the solve order branch above, the result is checked by the shared
                    // bounds guard and final separator check below.
                    ValidateFormatString(ref expression, ref parent, ref childIndex);

                }
                else
                {
                    parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                    parent.Children[childIndex].Message = "Unexpected Token.";
                    return null;
                }


            }
            else
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                parent.Children[childIndex].Message = "Unexpected Token.";
                return null;
            }

            // Both properties have now been read. A comma returns a WithSyntaxProcessor to
            // continue with what follows, and SELECT returns the select processor. In both cases
            // childIndex is left just past that token.
            if (childIndex > parent.Children.Count - 1) return null;

            currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
            if ((parent.Children[childIndex].Type == MdxToken.TokenType.Separator) && (currentTokenName == ","))
            {
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return null;
                while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                    childIndex++;

                return new WithSyntaxProcessor(m_parser);
            }
            else if ((parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) && (currentTokenName == "SELECT"))
            {
                parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return null;
                while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                    childIndex++;

                return new SelectSyntaxProcessor(m_parser);
            }
            else 
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                parent.Children[childIndex].Message = "Unexpected Token.";
                return null;
            }

        }

        /// <summary>
        /// Expects childIndex on the FORMAT_STRING keyword and checks for an equals sign followed
        /// by a single-quoted value. Every token between the quotes is skipped without any check.
        /// On success childIndex ends one past the closing quote; on a mismatch the offending token
        /// is flagged and childIndex stays on it. Example: FORMAT_STRING, =, ', #, ', SELECT leaves
        /// childIndex on SELECT.
        /// </summary>
        private void ValidateFormatString(ref string expression, ref MdxToken parent, ref int childIndex)
        {
            childIndex++;
            if (childIndex > parent.Children.Count - 1) return;
            while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                childIndex++;

            string currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
            // The equals sign must be a CompOp token whose text is "=". It is the only token whose
            // error this helper clears.
            if ((parent.Children[childIndex].Type != MdxToken.TokenType.CompOp) || (currentTokenName != "="))
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                parent.Children[childIndex].Message = "Unexpected Token.";
                return;
            }
            else
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
                parent.Children[childIndex].Message = "";
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return;
                while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                    childIndex++;
            }
            
            if (childIndex > parent.Children.Count - 1) return;
            if (parent.Children[childIndex].Type != MdxToken.TokenType.SingleQuote)
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                parent.Children[childIndex].Message = "Unexpected Token.";
                return;
            }
            else
            {
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return;

                // Scans forward for the closing quote. If none remains, the method returns with
                // childIndex past the end, and the caller's bounds check then turns that into a
                // null result.
                while (parent.Children[childIndex].Type != MdxToken.TokenType.SingleQuote)
                {
                    childIndex++;
                    if (childIndex > parent.Children.Count - 1) return;
                }

                childIndex++;
            }

        }

        /// <summary>
        /// Expects childIndex on the SOLVE_ORDER keyword and checks for an equals sign followed by
        /// one token whose ReturnType is Number, leaving childIndex just past that token. Example:
        /// SOLVE_ORDER, =, a numeric token, SELECT leaves childIndex on SELECT. On a mismatch the
        /// token is flagged and the method returns with childIndex on it.
        /// </summary>
        private void ValidateSolveOrder(ref string expression, ref MdxToken parent, ref int childIndex)
        {
            childIndex++;
            if (childIndex > parent.Children.Count - 1) return;
            while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                childIndex++;

            string currentTokenName = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
            if ((parent.Children[childIndex].Type != MdxToken.TokenType.CompOp) || (currentTokenName != "="))
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                parent.Children[childIndex].Message = "Unexpected Token.";
                return;
            }
            else
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
                parent.Children[childIndex].Message = "";
                childIndex++;
                if (childIndex > parent.Children.Count - 1) return;
                while (childIndex < parent.Children.Count && parent.Children[childIndex].Type == MdxToken.TokenType.Unparsed)
                    childIndex++;
            }
            
            if (childIndex > parent.Children.Count - 1) return;
            // Only the token's ReturnType is tested, so any single child typed as returning a
            // number is accepted as the value.
            if (parent.Children[childIndex].ReturnType != ReturnType.Number)
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                parent.Children[childIndex].Message = "Unexpected Token.";
                return;
            }
            childIndex++;
            
        }

    }
}
