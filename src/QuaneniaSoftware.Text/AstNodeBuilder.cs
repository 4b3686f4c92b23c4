/*
 * Builds a syntax tree while parsing by keeping a stack of match buckets, one for each open
 * grammar construct. The Add methods put leaf matches for tokens or bare offsets into the top
 * bucket. PushMatchBucket opens a bucket at an offset. The Close and Build methods step down a
 * level and turn the popped bucket's matches into a result in the parent bucket, while
 * PopMatchBucket throws a bucket's matches away. The root is the first match in the bottom bucket,
 * and lastMatch holds the latest addition so that a label can be set on it afterwards.
 */
using System.Collections.Generic;
using QuaneniaSoftware.Text.Lexing;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.Implementation;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.Text.Parsing.LLParser.Implementation;

internal class AstNodeBuilder : IAstNodeBuilder
{
	/// <summary>
	/// Holds a list of matches with the start offset given when it was pushed, plus the end offset
	/// that the Build methods set before a tree constructor reads the bucket.
	/// </summary>
	private class MatchBucket : List<IAstNodeMatch>, IAstNodeMatchCollection
	{
		private int endOffset;

		private int startOffset;

		public int EndOffset => endOffset;

		public int StartOffset => startOffset;

		public void SetEndOffset(int offset)
		{
			endOffset = offset;
		}

		public void SetStartOffset(int offset)
		{
			startOffset = offset;
		}
	}

	private MatchBucket currentBucket;

	private IAstNodeMatch lastMatch;

	/// <summary>
	/// Buckets are reused: popping only clears a bucket and lowers bucketIndex, so the list keeps
	/// its largest depth and PushMatchBucket takes an existing instance when there is one.
	/// </summary>
	private List<MatchBucket> buckets = new List<MatchBucket>();

	/// <summary>
	/// A value of -1 means the stack is empty, and the constructor's push brings it to 0, the
	/// bottom bucket.
	/// </summary>
	private int bucketIndex = -1;

	public IAstNodeMatchCollection Matches => currentBucket;

	public IAstNode RootNode
	{
		get
		{
			// This is null until some match has been added to the bottom bucket.
			if (buckets.Count > 0 && buckets[0].Count > 0)
			{
				return buckets[0][0].Node;
			}
			return null;
		}
	}

	public AstNodeBuilder(int offset)
	{
		PushMatchBucket(offset);
	}

	internal void AddEmptyMatch(int offset)
	{
		MatchBucket bucket = currentBucket;
		int endOffset = offset;
		int startOffset = offset;
		DefaultAstNode node = new DefaultAstNode
		{
			EndOffset = endOffset,
			StartOffset = startOffset
		};
		AstNodeMatch astNodeMatch = new AstNodeMatch
		{
			Node = node
		};
		lastMatch = astNodeMatch;
		bucket.Add(astNodeMatch);
	}

	internal void AddLabeledMatch(string label, int offset)
	{
		MatchBucket bucket = currentBucket;
		int endOffset = offset;
		int startOffset = offset;
		DefaultAstNode node = new DefaultAstNode
		{
			EndOffset = endOffset,
			StartOffset = startOffset
		};
		AstNodeMatch astNodeMatch = new AstNodeMatch
		{
			Label = label,
			Node = node
		};
		lastMatch = astNodeMatch;
		bucket.Add(astNodeMatch);
	}

	internal void AddTokenMatch(ITokenReader reader)
	{
		// The span and the text both come from the reader's look-ahead token, so call this while
		// that token is the one being matched.
		IToken lookAheadToken = reader.LookAheadToken;
		MatchBucket bucket = currentBucket;
		int endOffset = lookAheadToken.EndOffset;
		int startOffset = lookAheadToken.StartOffset;
		string text = reader.GetTokenText(reader.LookAheadToken);
		DefaultAstNode node = new DefaultAstNode
		{
			EndOffset = endOffset,
			StartOffset = startOffset,
			Value = text
		};
		AstNodeMatch astNodeMatch = new AstNodeMatch
		{
			Node = node
		};
		lastMatch = astNodeMatch;
		bucket.Add(astNodeMatch);
	}

	internal void AddLabeledTokenMatch(string label, ITokenReader reader)
	{
		IToken lookAheadToken = reader.LookAheadToken;
		MatchBucket bucket = currentBucket;
		int endOffset = lookAheadToken.EndOffset;
		int startOffset = lookAheadToken.StartOffset;
		string text = reader.GetTokenText(reader.LookAheadToken);
		DefaultAstNode node = new DefaultAstNode
		{
			EndOffset = endOffset,
			StartOffset = startOffset,
			Value = text
		};
		AstNodeMatch astNodeMatch = new AstNodeMatch
		{
			Label = label,
			Node = node
		};
		lastMatch = astNodeMatch;
		bucket.Add(astNodeMatch);
	}

	internal void PopMatchBucket()
	{
		// Clearing the bucket lets it be reused empty, and resetting lastMatch turns a following
		// SetLastMatchLabel into a no-op.
		currentBucket.Clear();
		currentBucket = buckets[bucketIndex = bucketIndex - 1];
		lastMatch = null;
	}

	internal void CloseNode(int offset)
	{
		MatchBucket bucket = currentBucket;
		// Stepping down first makes the new node land in the parent bucket. The node spans from
		// the bucket's push offset to offset, so a push at 10 closed at 17 gives 10 to 17.
		currentBucket = buckets[bucketIndex = bucketIndex - 1];
		AstNodeMatch astNodeMatch = new AstNodeMatch
		{
			Node = new DefaultAstNode
			{
				EndOffset = offset,
				StartOffset = bucket.StartOffset
			}
		};
		lastMatch = astNodeMatch;
		if (bucket.Count > 0)
		{
			// Only the child nodes are copied over, so labels on the child matches are not kept.
			IList<IAstNode> list = lastMatch.Node.Children;
			foreach (IAstNodeMatch current in bucket)
			{
				list.Add(current.Node);
			}
		}
		currentBucket.Add(lastMatch);
		// The bucket is cleared only after its nodes are copied, so they stay reachable through
		// the new node.
		bucket.Clear();
	}

	internal void CloseLabeledNode(string label, int offset)
	{
		MatchBucket bucket = currentBucket;
		currentBucket = buckets[bucketIndex = bucketIndex - 1];
		AstNodeMatch astNodeMatch = new AstNodeMatch
		{
			Label = label,
			Node = new DefaultAstNode
			{
				EndOffset = offset,
				StartOffset = bucket.StartOffset
			}
		};
		lastMatch = astNodeMatch;
		if (bucket.Count > 0)
		{
			IList<IAstNode> list = lastMatch.Node.Children;
			foreach (IAstNodeMatch current in bucket)
			{
				list.Add(current.Node);
			}
		}
		currentBucket.Add(lastMatch);
		bucket.Clear();
	}

	internal void BuildProductionNode(EbnfProduction production, int offset)
	{
		MatchBucket bucket = currentBucket;
		currentBucket = buckets[bucketIndex = bucketIndex - 1];
		// The end offset is set before CreateNode so the constructor sees the bucket's full span.
		bucket.SetEndOffset(offset);
		IAstNode node = production.TreeConstructor.CreateNode(bucket);
		// A null result adds nothing to the parent and clears lastMatch, so a later label is
		// ignored.
		if (node == null)
		{
			lastMatch = null;
		}
		else if (!production.TreeConstructor.IsList)
		{
			AstNodeMatch astNodeMatch = new AstNodeMatch
			{
				Label = production.Label,
				Node = node
			};
			lastMatch = astNodeMatch;
			currentBucket.Add(astNodeMatch);
		}
		else if (node.HasChildren)
		{
			foreach (IAstNode current in node.Children)
			{
				AstNodeMatch childMatch = new AstNodeMatch
				{
					Node = current
				};
				lastMatch = childMatch;
				currentBucket.Add(childMatch);
			}
		}
		bucket.Clear();
	}

	internal void BuildDefaultProductionNode(EbnfProduction production, int offset)
	{
		MatchBucket bucket = currentBucket;
		currentBucket = buckets[bucketIndex = bucketIndex - 1];
		bucket.SetEndOffset(offset);
		// This follows BuildProductionNode but uses the production's DefaultTreeConstructor.
		IAstNode node = production.DefaultTreeConstructor.CreateNode(bucket);
		if (node == null)
		{
			lastMatch = null;
		}
		else if (!production.DefaultTreeConstructor.IsList)
		{
			AstNodeMatch astNodeMatch = new AstNodeMatch
			{
				Label = production.Label,
				Node = node
			};
			lastMatch = astNodeMatch;
			currentBucket.Add(astNodeMatch);
		}
		else if (node.HasChildren)
		{
			foreach (IAstNode current in node.Children)
			{
				AstNodeMatch childMatch = new AstNodeMatch
				{
					Node = current
				};
				lastMatch = childMatch;
				currentBucket.Add(childMatch);
			}
		}
		bucket.Clear();
	}

	internal void PushMatchBucket(int offset)
	{
		// Because of the pre-increment, equality with Count means no bucket exists yet at that
		// depth.
		if (++bucketIndex == buckets.Count)
		{
			currentBucket = new MatchBucket();
			currentBucket.SetStartOffset(offset);
			buckets.Add(currentBucket);
		}
		else
		{
			currentBucket = buckets[bucketIndex];
			// A reused bucket gets a new start offset but keeps its old end offset until a Build
			// call sets it.
			currentBucket.SetStartOffset(offset);
		}
	}

	internal void SetLastMatchLabel(string label)
	{
		if (lastMatch != null)
		{
			lastMatch.Label = label;
		}
	}
}
