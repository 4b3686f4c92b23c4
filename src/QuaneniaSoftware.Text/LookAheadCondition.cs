/*
 * Decides whether the parser's next token fits a set of terminal ids, with -1 standing for end of
 * input, and can fall back on callbacks that inspect the whole parser state. Conditions built from
 * terminals can be merged, compared for equality, intersected to find a shared id, and mapped back
 * to a compiled grammar's terminals. Adding a callback empties the id set, so after that, matching
 * rests on the callbacks alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

internal class LookAheadCondition : IMatchCondition
{
    private HashSet<int> tokenIds = new HashSet<int>();
    private HashSet<ParserCanMatchCallback> matchCallbacks;

    /// <summary>
    /// Null terminals and terminals without an id are skipped, and a repeated id is stored once; a
    /// null array yields a condition with no ids.
    /// </summary>
    public LookAheadCondition(params Terminal[] tokens)
    {
        if (tokens != null)
        {
            foreach (var token in tokens)
            {
                if (token == null)
                    continue;
                if (!token.Id.HasValue)
                    continue;
                if (tokenIds.Contains(token.Id.Value))
                    continue;
                tokenIds.Add(token.Id.Value);
            }
        }
    }
    public int CallbackCount
    {
        get { return matchCallbacks == null ? 0 : matchCallbacks.Count; }
    }


    public bool MatchesToken(ITokenReader tokenReader)
    {
        return tokenReader.IsAtEnd ? tokenIds.Contains(-1) : tokenIds.Contains(tokenReader.LookAheadToken.Id);
    }
    /// <summary>
    /// The callbacks run only when input remains and the lookahead id is not in the set; at end of
    /// input the answer comes from the -1 entry alone.
    /// </summary>
    public bool MatchesState(IParserState context)
    {
        if (!context.TokenReader.IsAtEnd && tokenIds.Contains(context.TokenReader.LookAheadToken.Id))
            return true;
        else if (context.TokenReader.IsAtEnd)
            return tokenIds.Contains(-1);

        if (matchCallbacks == null)
            return false;

        foreach (var callback in matchCallbacks)
        {
            if (callback(context))
                return true;
        }

        return false;
    }
    public override bool Equals(object obj)
    {
        var oTokenMatch = obj as LookAheadCondition;
        if (oTokenMatch != null)
        {
            // A condition with no callback set never equals one that has a callback set, even when
            // that set is empty.
            if (this.matchCallbacks == null &&
                oTokenMatch.matchCallbacks == null &&
                this.tokenIds.SetEquals(oTokenMatch.tokenIds))
                return true;
            else if (this.matchCallbacks != null &&
                oTokenMatch.matchCallbacks != null &&
                this.tokenIds.SetEquals(oTokenMatch.tokenIds) &&
                this.matchCallbacks.SetEquals(oTokenMatch.matchCallbacks))
                return true;
        }

        return false;
    }
    public IEnumerable<Terminal> GetFirstSet(Grammar grammar)
    {
        if (grammar == null)
            throw new ArgumentNullException();

        // An uncompiled grammar gives null rather than an empty list; otherwise the matching
        // terminals come back in the grammar's own order.
        if (grammar.IsCompiled)
        {
            var result = new List<Terminal>();
            foreach (var oToken in grammar.CompiledData.Terminals)
            {
                var tokenId = oToken.Id;
                if (tokenId == null)
                    continue;
                if (!tokenIds.Contains(tokenId.Value))
                    continue;
                result.Add(oToken);
            }

            return result;
        }

        return null;
    }
    /// <summary>
    /// Callbacks are left out, which agrees with Equals because equal conditions have equal id
    /// sets; for example ids {1, 3} hash to 1 XOR 3 = 2.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 0;
        foreach (var tokenId in tokenIds)
            hash ^= tokenId;
        return hash;
    }
    public int? FindFirstCommonTokenId(LookAheadCondition otherToken)
    {
        if (otherToken == null || !tokenIds.Overlaps(otherToken.tokenIds))
            return null;
        var common = new HashSet<int>(tokenIds);
        common.IntersectWith(otherToken.tokenIds);
        // Set order is unspecified, so when several ids are shared, which one is returned is not
        // fixed.
        return common.Count > 0 ? common.First() : (int?)null;
    }
    public bool HasCallbacks()
    {
        return matchCallbacks != null && matchCallbacks.Count > 0;
    }
    public void Merge(LookAheadCondition source)
    {
        if (source != null)
        {
            // Ids and callbacks are both unioned, so the merged condition matches any state that
            // either condition matched on its own.
            tokenIds.UnionWith(source.tokenIds);
            if (source.matchCallbacks != null)
            {
                if (this.matchCallbacks == null)
                    this.matchCallbacks = new HashSet<ParserCanMatchCallback>();
                matchCallbacks.UnionWith(source.matchCallbacks);
            }
        }
    }
    public void AddCallback(ParserCanMatchCallback callback)
    {
        if (callback == null)
            throw new ArgumentNullException();
        if (matchCallbacks == null)
            matchCallbacks = new HashSet<ParserCanMatchCallback>();
        matchCallbacks.Add(callback);
        tokenIds.Clear();
    }
}
