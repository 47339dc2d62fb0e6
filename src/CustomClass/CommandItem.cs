using System.Windows;

namespace CustomClass
{
    /// <summary>
    /// 命令操作项抽象类
    /// </summary>
    abstract class CommandItem
    {
        /// <summary>
        /// Set only by the constructor; derived items reach their owning stack through this field,
        /// for example when a Merge succeeds.
        /// </summary>
        protected CommandStack _commandStack;

        /// <summary>
        /// 对当前命令操作项进行撤消操作
        /// </summary>
        public abstract void Undo();

        /// <summary>
        /// 对当前命令操作项进行重做操作
        /// </summary>
        public abstract void Redo();

        /// <summary>
        /// 将一个新的操作合并到当前的操作项
        /// </summary>
        /// <param name="newitem">新的操作项</param>
        /// <returns>返回合并操作是否成功，如果合并成功，要求CommandStack不要执行添加操作</returns>
        public abstract bool Merge(CommandItem newitem);

        protected CommandItem(CommandStack commandStack)
        {
            _commandStack = commandStack;
        }
    }
}
