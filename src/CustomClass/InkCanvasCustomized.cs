/*
 * Ink canvas that replaces each collected stroke with a StrokeCustomized drawn with an outline,
 * and uses DynamicRendererCustomized for live ink. It records stroke changes in a CommandStack for
 * undo and redo. Strokes_StrokesChanged records pen additions only while OnStrokeCollected is
 * doing its swap, and it records every change made in the two erase modes. Each record carries the
 * number of mouse-button releases counted so far, so changes made between two releases share one
 * value. The cursor follows the editing mode.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input.StylusPlugIns;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;

namespace CustomClass
{
    public class InkCanvasCustomized : InkCanvas
    {
        // 操作スタック
        private CommandStack _commandStack;

        /// <summary>
        /// One renderer instance serves the canvas for its whole life. Its BorderColor is the
        /// fallback outline colour for live ink.
        /// </summary>
        private DynamicRendererCustomized rendererCustomized = new DynamicRendererCustomized();

        // 編集カウント
        private int _editingOperationCount;

        // Ink編集の処理
        private bool _isProcessForStrokeCustomized;

        /// <summary>
        /// 初期化
        /// </summary>
        public InkCanvasCustomized()
        {
            // The stack works on this Strokes instance, the same collection that the handler
            // attached below listens to.
            _commandStack = new CommandStack(this.Strokes);
            _editingOperationCount = 0;

            // DynamicRendererの処理手動
            this.DynamicRenderer = rendererCustomized;

            this.UseCustomCursor = true;

            this.Strokes.StrokesChanged += new StrokeCollectionChangedEventHandler(Strokes_StrokesChanged);
        }

        // ストロークが集まることに発生するイベント
        protected override void OnStrokeCollected(InkCanvasStrokeCollectedEventArgs e)
        {

            // The flag stays set for the whole swap, so Strokes_StrokesChanged records the Add
            // below. The Remove raises a change with no added strokes, and in Ink mode that change
            // is not recorded.
            _isProcessForStrokeCustomized = true;

            // ストロークを削除
            Strokes.Remove(e.Stroke);

            // 新しく描く透明のストロークを作る
            StrokeCustomized StrokeCustomized = new StrokeCustomized(e.Stroke.StylusPoints);
            // Clone gives the new stroke its own attributes, so later changes to
            // DefaultDrawingAttributes, including border-colour property data, don't alter it.
            StrokeCustomized.DrawingAttributes = this.DefaultDrawingAttributes.Clone();
            Strokes.Add(StrokeCustomized);

            // もう一回ストロークが集まることに発生するイベントを発生させて、本当のストロークを更新する
            InkCanvasStrokeCollectedEventArgs inkCanvasStrokeCollectedEventArgs = new InkCanvasStrokeCollectedEventArgs(StrokeCustomized);
            // The base method raises StrokeCollected with the replacement, so handlers see the
            // StrokeCustomized and not the removed stroke.
            base.OnStrokeCollected(inkCanvasStrokeCollectedEventArgs);

            _isProcessForStrokeCustomized = false;
        }

        // マウスボタンを離すと発生するイベント
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // 1回操作増加
            _editingOperationCount++;

            // 基本処理
            base.OnMouseUp(e);
        }

        // 編集モードが変更する時
        protected override void OnEditingModeChanged(RoutedEventArgs e)
        {
            // 元の処理
            base.OnEditingModeChanged(e);

            // ペン
            if (EditingMode == InkCanvasEditingMode.Ink)
            {
                // The cursor is read from the Pen1 resource bytes. UseCustomCursor must be true,
                // or InkCanvas shows its own cursor for the mode instead.
                System.IO.MemoryStream myStream = new System.IO.MemoryStream(MyPhotoEditor.Properties.Resources.Pen1);
                UseCustomCursor = true;
                this.Cursor = new System.Windows.Input.Cursor(myStream);
            }
            // 消しゴム
            else if (EditingMode == InkCanvasEditingMode.EraseByPoint || EditingMode == InkCanvasEditingMode.EraseByStroke)
            {
                System.IO.MemoryStream myStream = new System.IO.MemoryStream(MyPhotoEditor.Properties.Resources.Eraser);
                UseCustomCursor = true;
                this.Cursor = new System.Windows.Input.Cursor(myStream);
            }
            // Arrow
            else
            {
                // UseCustomCursor stays true from earlier, so Arrow is the cursor for every other
                // mode.
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        // ストロークが変更する時
        private void Strokes_StrokesChanged(object sender, StrokeCollectionChangedEventArgs e)
        {
            // ペンの編集
            if (EditingMode == InkCanvasEditingMode.Ink && e.Added.Count > 0 && e.Removed.Count == 0)
            {
                // ストロークが集まることに発生するイベントの処理中だけ登録する
                if (_isProcessForStrokeCustomized)
                {
                    // Copies are stored, so the record keeps its own lists of the affected
                    // strokes.
                    StrokeCollection Added = new StrokeCollection(e.Added);
                    StrokeCollection Removed = new StrokeCollection(e.Removed);

                    // アンドゥルードのための操作を登録する
                    CommandItem commandItem = new StrokesAddOrRemovedCI(_commandStack, EditingMode, Added, Removed, _editingOperationCount);
                    _commandStack.Enqueue(commandItem);
                }
            }
            // 消しゴムの編集
            else if(EditingMode == InkCanvasEditingMode.EraseByPoint || EditingMode == InkCanvasEditingMode.EraseByStroke)
            {
                // Erasing by point removes a stroke and can add its remaining pieces, so both
                // lists may be non-empty. Erase changes are recorded without checking the flag.
                StrokeCollection Added = new StrokeCollection(e.Added);
                StrokeCollection Removed = new StrokeCollection(e.Removed);

                // アンドゥルードのための操作を登録する
                CommandItem commandItem = new StrokesAddOrRemovedCI(_commandStack, EditingMode, Added, Removed, _editingOperationCount);
                _commandStack.Enqueue(commandItem);
            }
        }

        // 元に戻す
        public void Undo()
        {
            _commandStack.Undo();
        }

        // やり直し
        public void Redo()
        {
            _commandStack.Redo();
        }

        // 元に戻せるのか
        public bool CanUndo
        {
            get { return _commandStack.CanUndo; }
        }

        // やり直しできるのか
        public bool CanRedo
        {
            get { return _commandStack.CanRedo; }
        }

        // 初期化
        public void ResetUndoRedo()
        {
            // A new stack drops all recorded history, and the count starts again at 0.
            _commandStack = new CommandStack(this.Strokes);
            _editingOperationCount = 0;
        }
    }
}
