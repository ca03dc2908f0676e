using System.Collections.Generic;
using CommonBase;

namespace CommonProjectAssembly
{
    /// <summary>The project's data the wall commands share.</summary>
    public class ProjectAssembly
    {
        /// <summary>The findings of the last check.</summary>
        public List<ErrorOrWarningInfo> ImportErrorInfo { get; set; } = new List<ErrorOrWarningInfo>();
    }
}
