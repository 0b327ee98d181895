/*
 * Sets up a parser-like processor from a Logger's scanner, retry policy and parse options, and
 * writes error reports as text to a writer that callers can replace. To find the expected tokens
 * for a lookahead index, it reads two offsets, one from BaseDistances and one from ExtraBits. It
 * scans the shared FixedDistances table from each offset and merges the matches into one set of
 * token indices. GetExpectedTokenNames turns those indices into entries of Names.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Metadata
{
    public partial class DataProcessor
    {
        #region State Management

        private Stack<List<Context>> scopeStack = new Stack<List<Context>>();

        private Stack<Context> itemStack = new Stack<Context>();

        private List<Context> shiftedItems = new List<Context>();
        private List<Context> reducedItems = new List<Context>();
        private List<Context> pendingItems = new List<Context>();

        /// <summary>
        /// Public and writable, so callers can send all ReportError output elsewhere; it starts as
        /// the console.
        /// </summary>
        public TextWriter Output = Console.Out;

        #endregion State Management

        /// <summary>
        /// Chains to the full constructor and takes the error reporter from the context's retry
        /// policy.
        /// </summary>
        public DataProcessor(IParserHost source, Logger context) : this(source, context, context.RetryPolicy.ErrorReporter)
        {
        }

        public DataProcessor(IParserHost source, Logger context, ErrorReporter errorReporter)
        {
            this.context = context;
            // errorHandler and primaryContext both start as the same context object.
            errorHandler = primaryContext = context;
            scanner = context.Scanner;
            retryPolicy = context.RetryPolicy;
            parseOptions = retryPolicy.ParseOptions;
            this.errorReporter = errorReporter;
            currentLevel = parseOptions.CurrentLevel;
            depth = parseOptions.Depth;
            // This flag follows the reporter held in the parse options, not the errorReporter
            // argument.
            hasErrorReporter = parseOptions.ErrorReporter != null;
            pendingObjects.Clear();
            actionExecutor = new TextTokenReader(source, context);
            currentToken = new Invoker();
            IsEnabled = true;
        }

        #region Reporting

        public void ReportError(string message)
        {
            ReportError(message, null);
        }

        public void ReportError(string message, string[] details)
        {
            // Details are printed only when depth is positive and the array has entries; a null or
            // empty array, or a depth of zero or less, prints just the message on one line.
            if (depth > 0 && details != null && details.Length > 0)
            {
                Output.Write(message + Messages.GetCode(157072));
                for (var i = 0; i < details.Length; i++)
                {
                    // Each detail gets the same prefix text, and everything stays on one line
                    // until WriteLine ends it.
                    Output.Write(Messages.GetCode(4104) + details[i]);
                }
                Output.WriteLine();
            }
            else
            {
                Output.WriteLine(message);
            }
        }

        #endregion Reporting

        #region LookAheadTokens

        // Get All Tokens in the LookAheadSet.
        protected int[] ComputeExpectedTokens(int lookaheadToken)
        {
            int lookaheadTokensCount = 0;      // Determines the size of the array.
            // One flag per token name, so a token matched in both passes is counted only once.
            bool[] lookaheadTokens = new bool[Names.Length];   // Marks the token names that are to be returned.
            short index = BaseDistances[lookaheadToken];
            int action = index;

            // An offset of zero means this row adds no tokens.
            if (index != 0)
            {
                int k;

                if (action >= 0)
                {
                    k = 0;
                }
                else
                {
                    // Starting at -action keeps action + i from going negative; for example, an
                    // offset of -3 starts i at 3, so the first read is FixedDistances[0].
                    k = -action;
                }

                for (int i = k; i < Names.Length && (action + i < FixedCodes.Length); i++)
                {
                    // Token i counts as expected only when the entry at offset plus i holds i
                    // itself and the token has a name.
                    if (FixedDistances[action + i] == i && !lookaheadTokens[i] && Names[i] != null)
                    {
                        lookaheadTokensCount++;
                        lookaheadTokens[i] = true;
                    }
                }
            }

            // Second pass repeats the same scan from the ExtraBits offset and adds to the same
            // flags.
            index = ExtraBits[lookaheadToken];
            action = index;

            if (index != 0)
            {
                int k;

                if (action >= 0)
                {
                    k = 0;
                }
                else
                {
                    k = -action;
                }

                for (int i = k; i < Names.Length && (action + i < FixedCodes.Length); i++)
                {
                    if (FixedDistances[action + i] == i && !lookaheadTokens[i] && Names[i] != null)
                    {
                        lookaheadTokensCount++;
                        lookaheadTokens[i] = true;
                    }
                }
            }

            int[] result = new int[lookaheadTokensCount];
            int j = 0;

            // The loop stops once j reaches the count, so i never runs past the last marked flag;
            // with no marks the result is empty.
            for (int i = 0; j < lookaheadTokensCount; i++)
            {
                if (lookaheadTokens[i])
                {
                    result[j++] = i;
                }
            }

            return result;
        }

        #endregion LookAheadTokens

        #region ExpectedTokenNames

        /// <summary>
        /// Returns the names of the tokens that are expected for the given lookahead state,
        /// using <c>ComputeExpectedTokens</c> to find their indices.
        /// </summary>
        protected string[] GetExpectedTokenNames(int lookaheadToken)
        {
            int[] lookaheadTokens = ComputeExpectedTokens(lookaheadToken);
            string[] result = new string[lookaheadTokens.Length];

            for (int i = 0; i < lookaheadTokens.Length;)
            {
                // Indices arrive in ascending order, so the names keep the order they have in
                // Names.
                result[i] = Names[lookaheadTokens[i]];
                i++;
            }

            return result;
        }

        #endregion ExpectedTokenNames

        internal object Resolve(IPrimitiveValue value, object state)
        {
            // The state argument is ignored; the call goes to the one-argument Resolve.
            object result = Resolve(value);
            return result;
        }

        protected object Identity(object value)
        {
            // Returns the argument unchanged.
            object result = value;
            return result;
        }
    }
}
