/*
 * Holds the options shared by popup helpers and turns them into two settings objects: GetPopupJb
 * for the window itself, and GetJb for content, buttons, parents and parameters. TH is the
 * concrete helper type, so every setter returns (TH)this and chained calls keep the derived type.
 * Derived classes extend GetJb by calling the base and adding keys, and they combine both objects
 * in their own Render.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Omu.AwesomeMvc
{
    public abstract class PopupBase<TModel, TH> : AwesomeHelperBase where TH : PopupBase<TModel, TH>
    {
        internal int width;
        /// <summary>
        /// Only Width sets this flag, so an explicit width, including 0, can be told apart from the
        /// default. heightWasSet does the same for Height.
        /// </summary>
        internal bool widthWasSet;
        internal int maxWidth;
        internal int height;
        internal bool heightWasSet;
        internal bool modal;
        internal bool fullscreen;
        internal bool resizable;
        internal string url;
        internal string content;
        /// <summary>
        /// Defaults: the popup name is awesomePopup, the title is empty, and removeOnClose starts
        /// true.
        /// </summary>
        internal string name = "awesomePopup";
        internal string title = "";
        internal IList<PopupButton> buttons = new List<PopupButton>();
        internal string popupClass;
        internal string close;
        internal string group;
        internal bool removeOnClose = true;
        internal string parameterFunc;
        internal string tags;
        internal string onLoad;

        /// <summary>
        /// The Parent overloads fill this list, and it is sent as "data"; the parameters below are
        /// sent as "pars".
        /// </summary>
        internal IList<Tuple<string, string, bool>> parents = new List<Tuple<string, string, bool>>();
        internal IDictionary<string, object> parameters = new Dictionary<string, object>();

        protected PopupBase(AweInfo aweInfo) : base(aweInfo) {}

        public TH OnLoad(string o)
        {
            onLoad = o;
            return (TH)this;
        }

        public TH Tags(string o)
        {
            tags = o;
            return (TH)this;
        }

        public TH Close(string o)
        {
            close = o;
            return (TH)this;
        }

        public TH PopupClass(string o)
        {
            popupClass = o;
            return (TH)this;
        }

        public TH RemoveOnClose(bool o)
        {
            removeOnClose = o;
            return (TH)this;
        }

        public TH Name(string o)
        {
            name = o;
            return (TH)this;
        }

        public TH Group(string o)
        {
            group = o;
            return (TH)this;
        }

        public TH Content(string o)
        {
            content = o;
            return (TH)this;
        }

        /// <summary>
        /// Buttons are kept in call order and serialized as one list under "b", with the click
        /// script stored as sf.
        /// </summary>
        public TH Button(string text, string click, object tag = null)
        {
            buttons.Add(new PopupButton { text = text, sf = click, tag = tag });
            return (TH)this;
        }

        public TH Width(int o)
        {
            width = o;
            widthWasSet = true;
            return (TH)this;
        }

        public TH MaxWidth(int o)
        {
            maxWidth = o;
            return (TH)this;
        }

        public TH Height(int o)
        {
            height = o;
            heightWasSet = true;
            return (TH)this;
        }

        public TH Modal(bool o = true)
        {
            modal = o;
            return (TH)this;
        }

        public TH Title(string o)
        {
            title = o;
            return (TH)this;
        }

        public TH Fullscreen(bool o = true)
        {
            fullscreen = o;
            return (TH)this;
        }

        public TH Resizable(bool o)
        {
            resizable = o;
            return (TH)this;
        }

        public TH Url(string o)
        {
            url = o;
            return (TH)this;
        }

        /// <summary>
        /// Uses Dictionary.Add, so adding the same name twice throws ArgumentException.
        /// </summary>
        public TH Parameter(string name, object value)
        {
            parameters.Add(name, value);
            return (TH)this;
        }

        public TH ParameterFunc(string jsfunc)
        {
            parameterFunc = jsfunc;
            return (TH)this;
        }

        /// <summary>
        /// Both overloads pass false for the same flag. This one takes the parent id as a string,
        /// and the other takes it from a model expression.
        /// </summary>
        public virtual TH Parent(string parentId, string alias = "parent", bool context = true)
        {
            Util.AddParentByStr(ai.Html, parents, parentId, alias, false, context);
            return (TH)this;
        }

        public virtual TH Parent<TReturn>(Expression<Func<TModel, TReturn>> parentId, string alias = "parent", bool context = true)
        {
            Util.AddParentSt(ai.Html, parents, parentId, alias, false, context);
            return (TH)this;
        }

        /// <summary>
        /// "dntr" is the inverse of removeOnClose, so RemoveOnClose(false), or LoadOnce in the
        /// action helper, sets it. The close script is added through F.
        /// </summary>
        internal virtual Jb GetPopupJb()
        {
            return new Jb("")
                .AddBool("f", fullscreen)
                .Adds("i", name)
                .Adds("g", group)
                .Adds("t", title)
                .AddInt("w", width)
                .AddBool("wws", widthWasSet)
                .AddInt("mw", maxWidth)
                .AddInt("h", height)
                .AddBool("hws", heightWasSet)
                .AddBool("m", modal)
                .Adds("pc", popupClass)
                .AddBool("dntr", !removeOnClose)
                .AddBool("r", resizable)
                .F("cl", close);
        }

        /// <summary>
        /// Virtual, so the form and action helpers can add their own keys on top of these. Content,
        /// parents, parameters, the parameter function and the onLoad script all go to the client
        /// here.
        /// </summary>
        internal virtual Jb GetJb()
        {
            return new Jb("")
                .Adds("u", url)
                .Add("b", buttons.ToJson())
                .Adds("c", content)
                .Add("data", Util.ToData(parents))
                .Add("pars", Util.ToParams(parameters))
                .F("parf", parameterFunc)
                .F("ol", onLoad)
                .Adds("tags", tags);
        }
    }

    /// <summary>
    /// One popup button as serialized into the "b" list: its text, the click script in sf and an
    /// optional tag.
    /// </summary>
    internal class PopupButton
    {
        public string text { get; set; }
        public string sf { get; set; }
        public object tag { get; set; }
    }
}
