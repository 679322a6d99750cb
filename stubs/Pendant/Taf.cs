// Stand-in for the pendant's application framework (TAF), DRAVEVIO.Robotics.Taf.Base: the attributes by which
// the host finds a task panel and the interfaces by which it installs and activates it. The host itself is
// not rebuilt; stubs/Host starts a panel as it does. Not the product's code.
using System;

namespace DRAVEVIO.Robotics.Taf.Base
{
    public enum TacStartPanelItemTag { FolderTools }

    public enum TacContainerType { TaskBar }

    /// <summary>Names the panel that the host starts: its assembly and its type.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TacStartPanelInfoAttribute : Attribute
    {
        public TacStartPanelInfoAttribute(string textKey, string assembly, string typeName)
        {
            Assembly = assembly;
            TypeName = typeName;
        }//TacStartPanelInfoAttribute

        public string Assembly { get; private set; }
        public string TypeName { get; private set; }
        public string ImagePath { get; set; }
        public TacStartPanelItemTag ItemTag { get; set; }
        public bool EnabledInSysFail { get; set; }
    }//TacStartPanelInfoAttribute

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TacAttribute : Attribute
    {
        public TacAttribute(TacContainerType containerType, string textKey, string imagePath)
        {
        }//TacAttribute
    }//TacAttribute

    public interface ITacSetup
    {
        bool Install(object tafSite, object initData);
        void Uninstall();
    }//ITacSetup

    public interface ITacDialog
    {
        void OpenDialog();
        void CloseDialog(out object dialogResultObject);
    }//ITacDialog

    public interface ITacActivation
    {
        void Activate();
        void Deactivate();
    }//ITacActivation
}
