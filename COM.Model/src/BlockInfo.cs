/*
 * Describes one node of a block tree. Each node has a name, code, Pcode, market and level, a list
 * of child BlockInfo nodes and a list of BlockMber members. The properties are plain field
 * wrappers, so callers build and walk the tree themselves.
 */
using HSUCF.WPF.Core;
using System.Collections.Generic;

namespace COM.Model
{
    public class BlockInfo
    {
        private List<BlockInfo> childrens;
        /// <summary>
        /// Nesting depth is not limited and cycles are not checked, so a node added to its own
        /// subtree would make a recursive walk never end.
        /// </summary>
        public List<BlockInfo> Children
        {
            get
            {
                return childrens;
            }
            set
            {
                childrens = value;
            }
        }

        private List<BlockMber> memChildrens;
        public List<BlockMber> MemChildren
        {
            get
            {
                return memChildrens;
            }
            set
            {
                memChildrens = value;
            }
        }

        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        private int level;
        /// <summary>
        /// Level is stored exactly as given, and nothing keeps it in step with the node's real
        /// depth in the tree.
        /// </summary>
        public int Level
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
            }
        }

        private string pcode;
        public string Pcode
        {
            get
            {
                return pcode;
            }
            set
            {
                pcode = value;
            }
        }

        private string code;
        public string Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
            }
        }

        private string market;
        public string Market
        {
            get
            {
                return market;
            }
            set
            {
                market = value;
            }
        }


        /// <summary>
        /// Both lists start empty so callers can call Add straight away, but either setter can
        /// still replace a list with null.
        /// </summary>
        public BlockInfo()
        {
            Children = new List<BlockInfo>();
            MemChildren = new List<BlockMber>();
        }
    }
}
