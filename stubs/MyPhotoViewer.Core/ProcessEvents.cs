// Replacement for the viewer's core library (not available here): the events through which the
// editor asks the program that shows it to open another picture or start another program.
using System;

namespace Com.Pelvitia.PC.MyPhotoViewer.Core
{
    // 開く写真と今の写真の関係
    public enum Relation { Left, Right, Own }

    // 起動する処理
    public enum Processes { Slideshow, LinkToOtherSoftwares, SaveToCD, AttachToMail, Print }

    public delegate void FileDataChangeEventHandler(object sender, FileDataChangeEventArgs e);

    public delegate void LaunchOtherProcessEventHandler(object sender, LaunchOtherProcessEventArgs e);

    public class FileDataChangeEventArgs : EventArgs
    {
        public FileDataChangeEventArgs(string fileName, Relation relation)
        {
            this.FileName = fileName;
            this.Relation = relation;
        }

        public string FileName { get; private set; }

        public Relation Relation { get; private set; }
    }

    public class LaunchOtherProcessEventArgs : EventArgs
    {
        public LaunchOtherProcessEventArgs(string fileName, Processes process)
        {
            this.FileName = fileName;
            this.Process = process;
        }

        public string FileName { get; private set; }

        public Processes Process { get; private set; }
    }
}
