using System.Runtime;
using System.Drawing;
using System.Windows.Forms;

using org.hs.ui.gesture;

namespace org.hs.ui
{
    public interface HListItemRenderer
    {
        void DrawItem(HList ownerList, Graphics g,
            int row, object value, bool isSelected, //data for this row
            int topLeftX, int topLeftY, int width, out int height //positioning
            );

        int CalculateItemHeight(HList ownerList, Graphics g,
            int row, object value, bool isSelected, int width);
    }

    public interface HListModel
    {
        void AddListener(HListModelListener listener);

        void RemoveListener(HListModelListener listener);

        void RemoveAllListeners();

        int GetRowCount();

        object GetRowObject(int row);
    }

    public interface HListModelListener
    {
        void DataChanged(); //refresh entire table

        void RowsInserted(int position, int count);

        void RowsDeleted(int position, int count);

        void RowsChanged(int position, int count);
    }
}
