/*
 * Builds a name-sorted tree of groups from their backslash-separated names, so "a\b" becomes node
 * "b" under node "a". Groups first pass a filter on the option flags. AddNode then walks or
 * creates nodes level by level, inserting placeholder nodes without a Group for ancestors not yet
 * seen, and attaching a group to such a placeholder if the group arrives later. The input order
 * therefore does not decide which nodes exist, and Sort orders every level afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
    public class GroupTree
    {
        private GroupTreeNodeCollection nodes = new GroupTreeNodeCollection();

        public GroupTree(IEnumerable<Group> groups, GroupTreeOptions options)
        {
            foreach (Group group in groups)
            {
                // Non-deliverable groups need IncludeNonDeliverableGroups and element groups need
                // IncludeElementGroups, so with GroupTreeOptions.None only deliverable,
                // non-element groups enter the tree.
                if (group.IsDeliverableContainer || (options & GroupTreeOptions.IncludeNonDeliverableGroups) == GroupTreeOptions.IncludeNonDeliverableGroups)
                {
                    if (!group.IsElementGroup || (options & GroupTreeOptions.IncludeElementGroups) == GroupTreeOptions.IncludeElementGroups)
                    {
                        AddNode(group, group.Name, nodes);
                    }
                }
            }
            Sort(nodes);
        }

        public GroupTree(IEnumerable<Group> groups)
            : this(groups, GroupTreeOptions.None)
        {
        }
        
        private void Sort(GroupTreeNodeCollection nodes)
        {
            // String.CompareTo orders names by the current culture, not ordinally.
            nodes.Sort((n1, n2) => n1.Name.CompareTo(n2.Name));

            foreach (GroupTreeNode node in nodes)
            {
                Sort(node.Nodes);
            }
        }

        public IEnumerable<GroupTreeNode> Nodes { get { return nodes; } }

        private GroupTreeNode AddNode(Group group, string path, GroupTreeNodeCollection nodes)
        {
            // Splitting with a count of 2 keeps the rest of the path intact in parts[1] for the
            // recursive call.
            string[] parts = path.Split(new char[] { '\\' }, 2); // first part is node name, second part is path from node

            foreach (GroupTreeNode node in nodes)
            {
                if (node.Name == parts[0])
                {
                    if (parts.Length == 1) // Meaning, this group is a direct child of the node search
                    {
                        // A matching node may be a placeholder made earlier for a child; assigning
                        // Group fills it in and resets its name, while its Level keeps the value
                        // computed when the placeholder was created.
                        node.Group = group;
                        return node;
                    }
                    return AddNode(group, parts[1], node.Nodes);
                }
            }

            if (parts.Length == 1)
            {
                GroupTreeNode node = new GroupTreeNode(group);
                nodes.Add(node);
                return node;
            }
            else
            {
                // The level given to a placeholder ancestor comes from how many parts of the group
                // name lie above it; for example, "a\b\c" seen at the root gives "a" the level 3 - 2 - 1 = 0.
                int level = group.Name.Split(new char[] { '\\' }).Length - parts[1].Split(new char[] { '\\' }).Length - 1;
                GroupTreeNode node = new GroupTreeNode(parts[0], level);
                nodes.Add(node);
                return AddNode(group, parts[1], node.Nodes);
            }
        }

        public GroupTreeNode this[string path]
        {
            get
            {
                return null;
            }
        }
    }
    public class GroupTreeNode
    {
        private string name;
        private Group group;
        /// <summary>
        /// This field holds the child nodes, which are exposed through Nodes.
        /// </summary>
        private GroupTreeNodeCollection groups = new GroupTreeNodeCollection();

        public GroupTreeNode(Group group)
        {
            Group = group;
            Level = group.Level;
        }

        public GroupTreeNode(string name, int level)
        {
            this.name = name;
            this.Level = level;
        }

        public Group Group
        {
            get { return group; }
            internal set
            {
                group = value;
                // The node name is the last part of the group path, so "a\b\c" gives "c".
                string[] groupParts = group.Name.Split(new char[] { '\\' });
                this.name = groupParts[groupParts.Length - 1];
            }
        }

        public GroupTreeNodeCollection Nodes { get { return groups; } }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public int Level
        {
            get;
            private set;
        }
    }

    public class GroupTreeNodeCollection : List<GroupTreeNode>
    {
    }
}
