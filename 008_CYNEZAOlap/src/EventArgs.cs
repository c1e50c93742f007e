using System;


namespace CYNEZA.Olap
{
    /// <summary>
    /// Event arguments for an added dimension.
    /// </summary>
    public class DimensionAddedArgs : EventArgs {
        private SelectionTree m_tree;
        /// <summary>
        /// The tree is stored as passed, with no null check, and SelectionTree returns that same
        /// reference.
        /// </summary>
        public DimensionAddedArgs(SelectionTree tree) {
            m_tree = tree;
        }
        public SelectionTree SelectionTree {
            get {
                return this.m_tree;
            }
        }
    }

    /// <summary>
    /// Event arguments for a removed tuple.
    /// </summary>
    internal class TupleRemovedArgs : EventArgs {
        private SelectionTuple m_tuple;
        public TupleRemovedArgs(SelectionTuple tuple) {
            m_tuple = tuple;
        }
        public SelectionTuple SelectionTuple {
            get {
                return this.m_tuple;
            }
        }
    }

}
