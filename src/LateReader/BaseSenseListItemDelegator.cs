/*
 * Wraps another ISenseListItem and forwards each property read and write, lifecycle and input
 * call, and event subscription straight to it, keeping no state of its own beyond that reference.
 * OnMouseDown, OnMouseMove, OnMouseUp and OnRender are virtual, so a subclass can take over input
 * or drawing while everything else still reaches the wrapped item.
 */
using System.Collections.Generic;
using StedySoft.SenseSDK.SenseListControl;
using System.Drawing;

namespace LateReader
{
    /// <summary>
    /// A BaseSenseListItemDelegator acts like a BaseSenseListItem, but simply forwards
    /// everything to its delegated BaseSenseListItem.
    /// </summary>
    public class BaseSenseListItemDelegator : ISenseListItem
    {
        /// <summary>
        /// Must not be null, because every member dereferences it and the constructor stores it
        /// without a check.
        /// </summary>
        private ISenseListItem item;

        public BaseSenseListItemDelegator(ISenseListItem item)
        {
            this.item = item;
        }

        public bool Visible
        {
            get { return item.Visible; }
            set { item.Visible = value; }
        }

        public string Name
        {
            get { return item.Name; }
            set { item.Name = value; }
        }

        #region ISenseListItem Members

        public List<ISenseListItem> Children
        {
            get
            {
                return item.Children;
            }
            set
            {
                item.Children = value;
            }
        }

        public Rectangle ClientRectangle
        {
            get
            {
                return item.ClientRectangle;
            }
            set
            {
                item.ClientRectangle = value;
            }
        }

        /// <summary>
        /// Writing Height changes the wrapped item directly, so a subclass that sets it after
        /// drawing resizes the wrapped item itself.
        /// </summary>
        public int Height
        {
            get
            {
                return item.Height;
            }
            set
            {
                item.Height = value;
            }
        }

        public int Index
        {
            get
            {
                return item.Index;
            }
            set
            {
                item.Index = value;
            }
        }

        public void OnGotFocus(int x, int y)
        {
            item.OnGotFocus(x, y);
        }

        public void OnHandleCreated()
        {
            item.OnHandleCreated();
        }

        public void OnHandleDisposed()
        {
            item.OnHandleDisposed();
        }

        public void OnLostFocus(int x, int y)
        {
            item.OnLostFocus(x, y);
        }

        /// <summary>
        /// cancel is passed by reference so a value set by the wrapped item comes back to the
        /// caller; an override that skips the base call leaves it unchanged.
        /// </summary>
        public virtual void OnMouseDown(int x, int y, ref bool cancel)
        {
            item.OnMouseDown(x, y, ref cancel);
        }

        public virtual void OnMouseMove(int x, int y)
        {
            item.OnMouseMove(x, y);
        }

        public virtual void OnMouseUp(int x, int y)
        {
            item.OnMouseUp(x, y);
        }

        /// <summary>
        /// An override that does not call this base method skips the wrapped item's own drawing
        /// entirely.
        /// </summary>
        public virtual void OnRender(Graphics g)
        {
            item.OnRender(g);
        }

        public void OnResize()
        {
            item.OnResize();
        }

        /// <summary>
        /// Handlers are added to the wrapped item's events, so the requests it raises reach them.
        /// </summary>
        public event RequestActionHandler RequestAction
        {
            add { item.RequestAction += value; }
            remove { item.RequestAction -= value; }
        }
        /// <summary>
        /// As with RequestAction, handlers are stored on the wrapped item, so removing one must
        /// pass the same delegate that was added.
        /// </summary>
        public event RequestParentHandler RequestParent
        {
            add { item.RequestParent += value; }
            remove { item.RequestParent -= value; }
        }
        

        public object Tag
        {
            get
            {
                return item.Tag;
            }
            set
            {
                item.Tag = value;
            }
        }

        public int Width
        {
            get
            {
                return item.Width;
            }
            set
            {
                item.Width = value;
            }
        }

        #endregion
    }
}
