using System.Collections.Generic;
using System.Windows.Ink;

namespace CustomClass
{
    /// <summary>
    /// 命令操作項のアンドゥ・リドゥ履歴
    /// </summary>
    class CommandStack
    {
        // 操作項が変更するストローク
        private StrokeCollection _strokeCollection;

        // アンドゥ履歴
        private Stack<CommandItem> _undoStack = new Stack<CommandItem>();

        // リドゥ履歴
        private Stack<CommandItem> _redoStack = new Stack<CommandItem>();

        // アンドゥ・リドゥの処理中
        private bool _isUndoingOrRedoing;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="strokeCollection">操作項が変更するストローク</param>
        public CommandStack(StrokeCollection strokeCollection)
        {
            _strokeCollection = strokeCollection;
        }

        // 操作項が変更するストローク
        public StrokeCollection StrokeCollection
        {
            get { return _strokeCollection; }
        }

        // 元に戻せるのか
        public bool CanUndo
        {
            get { return _undoStack.Count > 0; }
        }

        // やり直しできるのか
        public bool CanRedo
        {
            get { return _redoStack.Count > 0; }
        }

        // 元に戻す
        public void Undo()
        {
            if (_undoStack.Count == 0)
            {
                return;
            }

            // The histories change before the strokes do, so StrokesChanged handlers read the new
            // CanUndo and CanRedo.
            CommandItem commandItem = _undoStack.Pop();
            _redoStack.Push(commandItem);

            _isUndoingOrRedoing = true;
            try
            {
                commandItem.Undo();
            }
            finally
            {
                _isUndoingOrRedoing = false;
            }
        }

        // やり直し
        public void Redo()
        {
            if (_redoStack.Count == 0)
            {
                return;
            }

            CommandItem commandItem = _redoStack.Pop();
            _undoStack.Push(commandItem);

            _isUndoingOrRedoing = true;
            try
            {
                commandItem.Redo();
            }
            finally
            {
                _isUndoingOrRedoing = false;
            }
        }

        // 操作を登録する
        public void Enqueue(CommandItem commandItem)
        {
            // Stroke changes made by Undo and Redo themselves are not recorded.
            if (_isUndoingOrRedoing)
            {
                return;
            }

            // 直前の操作に合併できなければ追加する
            if (_undoStack.Count == 0 || !_undoStack.Peek().Merge(commandItem))
            {
                _undoStack.Push(commandItem);
            }

            // 新しい操作の後はやり直しできない
            _redoStack.Clear();
        }
    }
}
