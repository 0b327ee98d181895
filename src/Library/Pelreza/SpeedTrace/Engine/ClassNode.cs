/*
 * Groups the member function nodes of one class under a tree node. It creates one child per info
 * key not yet in the map and sets itself as that child's parent. The class's public flag follows
 * the last new member added.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.Engine
{
    [ComVisible( false )]
    public class ClassNode : ITypeNode
    {
        private readonly string _name;
        private readonly string _triggerText;

        private ITypeNode _parent;
        private string _toSearch;

        private List<ITypeNode> _children = new List<ITypeNode>();
        private Dictionary<MemberFunctionInfo, MemberFunctionNode> _infoMap = new Dictionary<MemberFunctionInfo, MemberFunctionNode>();
        private bool _isPublic = true;

        public ClassNode( string name, string triggerText )
        {
            _name = name;
            _triggerText = triggerText;
        }


        public void AddInfo( MemberFunctionInfo info )
        {
            MemberFunctionNode node;
            bool found = _infoMap.TryGetValue( info, out node );

            // The map lookup screens out an info that was already added. Only a new info creates a
            // node, and its IsClassPublic then overwrites the flag, which starts as true for a
            // class with no members.
            if (node == null)
            {
                node = new MemberFunctionNode( info );
                _isPublic = info.IsClassPublic;

                _infoMap[info] = node;
                _children.Add( node );

                node.Parent = this;
            }
        }

        public ITypeNode Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Returns the live list, so a caller that sorts it reorders this node's children in place.
        /// </summary>
        List<ITypeNode> ITypeNode.Children
        {
            get { return _children; }
        }

        string ITypeNode.DisplayText
        {
            get { return SyntaxConvert.ReplaceGenerics( _name ); }
        }

        string ITypeNode.TriggerText
        {
            get { return _triggerText; }
        }

        string ITypeNode.ShortTriggerText
        {
            get { return _triggerText; }
        }

        /// <summary>
        /// Linear scan that compares DisplayText exactly, with generics already replaced; the first
        /// match wins and no match gives null.
        /// </summary>
        public ITypeNode SearchChild(String toSearch)
        {
            foreach (ITypeNode node in _children)
            {
                if (node.DisplayText == toSearch)
                    return node;
            }
            return null;
        }

        string ITypeNode.FilterDisplayText
        {
            get { return _name; }
        }

        public string FilterText
        {
            get { return _toSearch; }
            set { _toSearch = value; }
        }

        bool ITypeNode.IsPublic
        {
            get { return _isPublic; }
        }
    }
}
