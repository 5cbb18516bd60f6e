/*
 * Builds a tree from semicolon-separated paths, merging shared prefixes: "X;A;B" and "X;A;C" give
 * this node the text X and a child A with children B and C. With boLastNodeIsTag the final segment
 * becomes the Tag of the node before it, so "X;A;B" yields node A tagged "B" and no B node.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace ClrLib.Controls
{
	[Serializable]
	public class FilterTree : TreeNode
	{
		protected FilterTree(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public FilterTree(string[] filter, bool boLastNodeIsTag)
		{
			foreach (string filterEntry in filter)
			{
				string[] levels = filterEntry.Split(';');
				//ersten Eintrag zum Text des Control-Elements machen
				if (string.IsNullOrEmpty(Text))
				{
					// Later entries' first segments are skipped once Text is non-empty.
					this.Text = levels[0];
				}
				TreeNodeCollection currentLevelCol = Nodes;
				//Ersten Eintrag überspringen, da Text
				for (int i = 1; i < levels.Length; i++)
				{
					bool found = false;
					TreeNode newLevel = null;
					// Linear search by text; the first matching sibling is reused.
					foreach (TreeNode node in currentLevelCol)
					{
						if (node.Text == levels[i])
						{
							found = true;
							newLevel = node;
							break;
						}
					}
					if (!found)
					{
						newLevel = new TreeNode(levels[i]);
						newLevel.Name = levels[i];
						currentLevelCol.Add(newLevel);
					}
					currentLevelCol = newLevel.Nodes;
					//Wenn Tag, dann letztes Level ist das Tag;
					if (boLastNodeIsTag)
					{
						// With only two segments, as in "X;A", i never equals 0, so A is added as
						// a node and no Tag is set.
						if (i == levels.Length - 2)
						{
							newLevel.Tag = levels[levels.Length - 1];
							break;
						}
					}
				}
			}
		}
	}
}
