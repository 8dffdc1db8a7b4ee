// Written from its callers (CyDWREditor, ValleRixPlugin): the factory of the design-wide resources editor, which
// the GDE plug-in registers for a project's .cydwr file.
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Framework;
using NorleNo.Framework.FindReplace;

namespace NorleNo.Gde.DesignWideResources
{
    public class CyDWREditorFactory : ICyEditorFactory
    {
        public const string Mode = "Design-Wide Resources";

        private readonly NorleNoFramework m_framework;

        public CyDWREditorFactory(NorleNoFramework framework)
        {
            m_framework = framework;
            framework.RegisterNewMode(Mode);
        }

        public bool SupportsFindReplace { get { return false; } }
        public ICyFindReplaceDoc CreateFindReplaceProxyDoc(string canonicalFileName) { return null; }
        public string Filter { get { return "Design-Wide Resources (*.cydwr)|*.cydwr"; } }
        public string FileTypeHandled { get { return "Design-Wide Resources"; } }
        public IEnumerable<string> Extensions { get { return new[] { ".cydwr" }; } }
        public bool ProvidesDefaultFilter { get { return true; } }
        public event EventHandler ExtensionsHandledChanged { add { } remove { } }

        /// <summary>The editor of the project's design-wide resources the file holds.</summary>
        public bool OpenFile(string filename, out ICyDocument document, out CyErr err)
        {
            document = CyDWREditor.CreateEditor(m_framework, filename, out err);
            return document != null;
        }

        /// <summary>A new file's resources are the project's as they stand; they are written on save.</summary>
        public ICyDocument NewFile(string filename, string canonicalName, out CyErr err)
        {
            return CyDWREditor.CreateEditor(m_framework, canonicalName, out err);
        }

        public bool NewFileFromTemplate(string filename, string templateFile, out ICyDocument document, out CyErr err)
        {
            document = null;
            err = new CyErr("Design-wide resources have no templates.");
            return false;
        }
    }
}
