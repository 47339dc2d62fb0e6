using System.Windows.Controls;
using System.Windows.Ink;

namespace CustomClass
{
    /// <summary>
    /// ストロークの追加・削除の命令操作項
    /// </summary>
    class StrokesAddOrRemovedCI : CommandItem
    {
        // 編集モード
        private InkCanvasEditingMode _editingMode;

        // 追加されたストローク
        private StrokeCollection _added;

        // 削除されたストローク
        private StrokeCollection _removed;

        // 編集カウント
        private int _editingOperationCount;

        /// <summary>
        /// 初期化
        /// </summary>
        public StrokesAddOrRemovedCI(CommandStack commandStack, InkCanvasEditingMode editingMode, StrokeCollection added, StrokeCollection removed, int editingOperationCount)
            : base(commandStack)
        {
            _editingMode = editingMode;
            _added = added;
            _removed = removed;
            _editingOperationCount = editingOperationCount;
        }

        // 追加を取り消し、削除を戻す
        public override void Undo()
        {
            _commandStack.StrokeCollection.Remove(_added);
            _commandStack.StrokeCollection.Add(_removed);
        }

        // 追加と削除をもう一度行う
        public override void Redo()
        {
            _commandStack.StrokeCollection.Add(_added);
            _commandStack.StrokeCollection.Remove(_removed);
        }

        // 同じ消しゴム操作（同じ編集カウント）の変更を一つの操作項にまとめる
        public override bool Merge(CommandItem newitem)
        {
            StrokesAddOrRemovedCI newitemCI = newitem as StrokesAddOrRemovedCI;
            if (newitemCI == null || newitemCI._editingMode != _editingMode || newitemCI._editingOperationCount != _editingOperationCount)
            {
                return false;
            }
            if (_editingMode != InkCanvasEditingMode.EraseByPoint && _editingMode != InkCanvasEditingMode.EraseByStroke)
            {
                return false;
            }

            // A stroke this item added and the new item removes was only a piece of the drag; it
            // leaves the added strokes instead of joining the removed ones.
            foreach (Stroke stroke in newitemCI._removed)
            {
                if (_added.Contains(stroke))
                {
                    _added.Remove(stroke);
                }
                else
                {
                    _removed.Add(stroke);
                }
            }
            _added.Add(newitemCI._added);

            return true;
        }
    }
}
