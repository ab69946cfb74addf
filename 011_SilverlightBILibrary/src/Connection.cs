/*
 * Holds a caption, a parent and child PopupWindow, and the ConnectionLine between them.
 */
namespace SilverlightBI.Library {
    public class Connection {
        public string TupleCaption;
        public PopupWindow ParentElement;
        public PopupWindow ChildElement;
        public ConnectionLine Line;
    }
}
