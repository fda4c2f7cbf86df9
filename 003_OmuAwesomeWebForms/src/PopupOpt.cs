/*
 * Holds option bags for popups: PopupBaseOpt has the shared settings, PopupFormOpt adds form
 * callbacks and a default-button flag, and PopupOpt adds LoadOnce. Nullable members such as
 * ShowHeader, Width, Height and UseDefaultButtons stay null when unset, while MaxWidth is a plain
 * int that reads 0. Parents, Parameters and Buttons start null until assigned.
 */
using System.Collections;
using System.Collections.Generic;

namespace Omu.AwesomeWebForms
{
    /// <summary>
    /// Each button pairs display text with an Action string.
    /// </summary>
    public class PopupButtonOpt
    {
        public string Text { get; set; }
        public string Action { get; set; }
    }

    public class PopupBaseOpt : IParentParamOpt
    {
        public bool? ShowHeader { get; set; }
        public string OnClose { get; set; }
        public string Url { get; set; }
        public string Title { get; set; }
        public bool Modal { get; set; }
        public bool Fullscreen { get; set; }
        public int MaxWidth { get; set; }
        public string Content { get; set; }
        public string PopupClass { get; set; }
        public bool Top { get; set; }
        public string Group { get; set; }
        public string Name { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }
        public List<ParentOpt> Parents { get; set; }
        public List<ParameterOpt> Parameters { get; set; }
        /// <summary>
        /// An IEnumerable, so any sequence of button options can be assigned, such as a list or an
        /// array.
        /// </summary>
        public IEnumerable<PopupButtonOpt> Buttons { get; set; }
        public bool Inline { get; set; }
        public string InlTrg { get; set; }
        public bool Dropdown { get; set; }
        public string ParameterFunc { get; set; }
        public bool OutClickClose { get; set; }
    }

    public class PopupFormOpt : PopupBaseOpt
    {
        public string OnSuccess { get; set; }
        public string OnLoad { get; set; }
        /// <summary>
        /// Nullable, so leaving it unset is distinct from turning default buttons off.
        /// </summary>
        public bool? UseDefaultButtons { get; set; }
    }

    public class PopupOpt : PopupBaseOpt
    {
        public bool LoadOnce { get; set; }
    }
}
