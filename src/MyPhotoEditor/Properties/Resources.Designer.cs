namespace MyPhotoEditor.Properties {
    using System;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder というクラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MyPhotoEditor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、
        ///   すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   {Black} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string BorderColorBlack {
            get {
                return ResourceManager.GetString("BorderColorBlack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {Transparent} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string BorderColorTransparent {
            get {
                return ResourceManager.GetString("BorderColorTransparent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {White} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string BorderColorWhite {
            get {
                return ResourceManager.GetString("BorderColorWhite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {円形ベクトル図} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string EditImageChangeBrightness {
            get {
                return ResourceManager.GetString("EditImageChangeBrightness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {h, s, v を調整} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string EditImageChangeHSV {
            get {
                return ResourceManager.GetString("EditImageChangeHSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {Vivitness を調整} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string EditImageChangeVivitness {
            get {
                return ResourceManager.GetString("EditImageChangeVivitness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {赤目補正} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string EditImageRemoveRedEye {
            get {
                return ResourceManager.GetString("EditImageRemoveRedEye", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {色相を調整} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string EditImageSetColorPhase {
            get {
                return ResourceManager.GetString("EditImageSetColorPhase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Eraser {
            get {
                object obj = ResourceManager.GetObject("Eraser", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   {2E819D12-B8D1-44EA-800C-586F67719F7C} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string GuidDwgAttBorderColor {
            get {
                return ResourceManager.GetString("GuidDwgAttBorderColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {関連ソフトへのリンク} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxAttachToMailTitle {
            get {
                return ResourceManager.GetString("MessageBoxAttachToMailTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {添付メール実装する予定ですが、まだ作っていないです。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxAttachToMailValue {
            get {
                return ResourceManager.GetString("MessageBoxAttachToMailValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {ファイルをセーブする} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxCheckSaveImageTitle {
            get {
                return ResourceManager.GetString("MessageBoxCheckSaveImageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {現在の写真は保存されていませんが、いま保存しますか。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxCheckSaveImgeValue {
            get {
                return ResourceManager.GetString("MessageBoxCheckSaveImgeValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル削除エラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxDeleteFileErrorTitle {
            get {
                return ResourceManager.GetString("MessageBoxDeleteFileErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {ファイル削除中にエラーが発生しました。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxDeleteFileErrorValue {
            get {
                return ResourceManager.GetString("MessageBoxDeleteFileErrorValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   目検出エラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxFindEyeErrorTitle {
            get {
                return ResourceManager.GetString("MessageBoxFindEyeErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {目を正しく検出することが出来ませんでした。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxFindEyeErrorValue {
            get {
                return ResourceManager.GetString("MessageBoxFindEyeErrorValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   顔認識エラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxFindFaceErrorTitle {
            get {
                return ResourceManager.GetString("MessageBoxFindFaceErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {顔を検出しませんでしたので、デフォルトの設定でズームした時、不自然に感じるかも。 \nもう一回試しましょうか} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxFindFaceErrorValue {
            get {
                return ResourceManager.GetString("MessageBoxFindFaceErrorValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   画像編集エラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxImageCorrectionErrorTitle {
            get {
                return ResourceManager.GetString("MessageBoxImageCorrectionErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {顔認識エラーの続きです。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxImageCorrectionErrorValue {
            get {
                return ResourceManager.GetString("MessageBoxImageCorrectionErrorValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {関連ソフトへのリンク} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxLinkToOtherSoftwaresTitle {
            get {
                return ResourceManager.GetString("MessageBoxLinkToOtherSoftwaresTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {関連ソフトへのリンクを実装する予定ですが、まだ作っていないです。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxLinkToOtherSoftwaresValue {
            get {
                return ResourceManager.GetString("MessageBoxLinkToOtherSoftwaresValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {印刷} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxPrintTitle {
            get {
                return ResourceManager.GetString("MessageBoxPrintTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {印刷機能を実装する予定ですが、まだ作っていないです。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxPrintValue {
            get {
                return ResourceManager.GetString("MessageBoxPrintValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル読み取りエラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxReadFileErrorTitle {
            get {
                return ResourceManager.GetString("MessageBoxReadFileErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {ファイルを読み取ることが出来ませんでした。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxReadFileErrorValue {
            get {
                return ResourceManager.GetString("MessageBoxReadFileErrorValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {回転} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxRotateTitle {
            get {
                return ResourceManager.GetString("MessageBoxRotateTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {回転機能を実装する予定ですが、まだ作っていないです。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxRotateValue {
            get {
                return ResourceManager.GetString("MessageBoxRotateValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル書き込みエラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxSaveImageErrorTitle {
            get {
                return ResourceManager.GetString("MessageBoxSaveImageErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {ファイルを保存するとき、エラーが発生しました。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxSaveImageErrorValue {
            get {
                return ResourceManager.GetString("MessageBoxSaveImageErrorValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルを保存する情報 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxSaveImageInformTitle {
            get {
                return ResourceManager.GetString("MessageBoxSaveImageInformTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {はすでに存在しています。\n上書きしますか} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxSaveImageInformValue {
            get {
                return ResourceManager.GetString("MessageBoxSaveImageInformValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {は読み取り専用になっていますので、保存できませんでした。  \n読み取り専用モードを解除してからもう一度実行して下さい。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxSaveImageReadOnlyFile {
            get {
                return ResourceManager.GetString("MessageBoxSaveImageReadOnlyFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {CDに焼く} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxSaveToCDTitle {
            get {
                return ResourceManager.GetString("MessageBoxSaveToCDTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {CDに焼く機能を実装する予定ですが、まだ作っていないです。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxSaveToCDValue {
            get {
                return ResourceManager.GetString("MessageBoxSaveToCDValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   壁紙設定エラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxWallpaperErrorTitle {
            get {
                return ResourceManager.GetString("MessageBoxWallpaperErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {壁紙に設定中にエラーが発生しました。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MessageBoxWallpaperErrorValue {
            get {
                return ResourceManager.GetString("MessageBoxWallpaperErrorValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {MyPhotoEditorMutex} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MutexName {
            get {
                return ResourceManager.GetString("MutexName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Pen1 {
            get {
                object obj = ResourceManager.GetObject("Pen1", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Pen2 {
            get {
                object obj = ResourceManager.GetObject("Pen2", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
