/*
 * Popup builders that share one fluent base. PopupBase takes its own subclass as TH, so every
 * setter returns the concrete builder type and chained calls can still reach subclass methods; the
 * (TH)this casts hold because each subclass passes itself as TH. Setters only store fields. GetJb
 * turns the fields into a Jb, and each override calls the base version first and then adds its own
 * keys, so InitPopup, PopupActionBase and PopupBase together build one payload.
 * PopupActionBase.Render emits an inline awe.op call, while InitPopup renders a hidden div keyed
 * by the popup name.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Omu.AwesomeWebForms
{
    public abstract class PopupBase<TModel, TH> : AwesomeHelperBase where TH : PopupBase<TModel, TH>
    {
        internal int width;
        /// <summary>
        /// Width sets this together with width, and it is emitted as wws, so an explicit Width(0)
        /// can be told apart from the default 0.
        /// </summary>
        internal bool widthWasSet;
        internal int maxWidth;
        internal int height;
        /// <summary>
        /// Plays the same role for height, emitted as hws.
        /// </summary>
        internal bool heightWasSet;
        internal bool modal;
        internal bool fullscreen;
        internal bool resizable;
        internal string url;
        internal string content;
        internal string popupClass;
        internal string close;
        internal bool top;
        internal string group;

        internal string parameterFunc;
        internal string onLoad;
        /// <summary>
        /// The default name becomes the id passed to AddCommon and the prefix of InitPopup's div
        /// id, so two popups left with the default name share it.
        /// </summary>
        internal string name = "awesomePopup";
        internal string title = "";
        internal IList<PopupButton> buttons = new List<PopupButton>();
        /// <summary>
        /// This is emitted inverted as loadOnce, and LoadOnce(true) in PopupActionBase also sets it
        /// to false.
        /// </summary>
        internal bool removeOnClose = true;
        internal bool draggable = true;
        internal IList<Tuple<string, string, bool>> parents = new List<Tuple<string, string, bool>>();
        internal IDictionary<string, object> parameters = new Dictionary<string, object>();

        protected PopupBase(AweInfo aweInfo) : base(aweInfo)
        {
        }

        public TH OnLoad(string o)
        {
            onLoad = o;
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

        public TH Button(string text, string action, object tag = null)
        {
            buttons.Add(new PopupButton { text = text, action = action, tag = tag });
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

        public TH Top(bool o = true)
        {
            top = o;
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
        public TH Draggable(bool o)
        {
            draggable = o;
            return (TH)this;
        }

        public TH Url(string o)
        {
            url = o;
            return (TH)this;
        }

        public TH Parameter(string name, object value)
        {
            // Dictionary.Add throws if the same name is given twice.
            parameters.Add(name, value);
            return (TH)this;
        }

        public TH ParameterFunc(string jsfunc)
        {
            parameterFunc = jsfunc;
            return (TH)this;
        }

        /// <summary>
        /// Unlike InitCall.Parent, there is no loadOnChange argument; false is always passed.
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

        internal virtual Jb GetJb()
        {
            // content goes through Autil.Serialize, and buttons through ToJson, before being
            // added. srv is passed a constant true, and loadOnce is sent as the inverse of
            // removeOnClose.
            var jb = new Jb("").Adds("url", url).Add("btns", buttons.ToJson())
                .Add("content", Autil.Serialize(content)).F("load", onLoad).AddBool("srv", true, false)
                .AddBool("fullscreen", fullscreen, false).Adds("g", group).Adds("title", title)
                .AddInt("width", width).AddBool("wws", widthWasSet, false)
                .AddInt("maxw", maxWidth).AddInt("height", height)
                .AddBool("hws", heightWasSet, false).AddBool("modal", modal, false)
                .Adds("popupClass", popupClass).AddBool("loadOnce", !removeOnClose, false)
                .AddBool("r", resizable, false).AddBool("top", top, false).AddBool("draggable", draggable, false)
                .F("close", close);

            // AddCommon writes the parents, the parameters, the parameter function and the popup
            // name, as id, into the same Jb after the popup-specific keys.
            Util.AddCommon(new ComPrms(jb) { parents = parents, parameters = parameters, parameterFunc = parameterFunc, id = name });

            return jb;
        }
    }

    public class PopupActionBase<TModel, TH> : PopupBase<TModel, TH> where TH : PopupActionBase<TModel, TH>
    {
        internal bool loadOnce;

        public PopupActionBase(AweInfo aweInfo) : base(aweInfo)
        {
            // ReadSettings runs in the constructor, before any fluent call, so values set later
            // through the setters take precedence over whatever it assigns.
            Extensions.ReadSettings(this, typeof(Settings.Popup));
        }

        public TH LoadOnce(bool o = true)
        {
            loadOnce = o;
            // Loading once means keeping the popup after it closes. LoadOnce(false) leaves
            // removeOnClose as it was.
            if (o)
                removeOnClose = false;

            return (TH)this;
        }

        internal override string Render()
        {
            var jb = GetJb();
            return string.Format("awe.op(event,{0})", jb.GetJsonObj());
        }

        internal override Jb GetJb()
        {
            // Base keys come first, then lo and a type of "op".
            return base.GetJb().AddBool("lo", loadOnce, false).Adds("type", "op");
        }
    }

    public class InitPopup<TModel> : PopupActionBase<TModel, InitPopup<TModel>>
    {
        private object tag;

        public InitPopup(AweInfo aweInfo) : base(aweInfo)
        {
        }

        public InitPopup<TModel> Tag(object o)
        {
            tag = o;
            return this;
        }

        internal override Jb GetJb()
        {
            // The tag is appended after all inherited keys, and it is passed through ToJson even
            // when Tag was never called.
            return base.GetJb().Add("tag", tag.ToJson());
        }

        internal override string Render()
        {
            var jb = GetJb();
            // MethodName is changed to "ip" here, so the output differs from the awe.op call that
            // PopupActionBase.Render builds. Render(false) output is wrapped in a hidden div whose
            // id is the name plus "-awein".
            jb.MethodName = "ip";
            return string.Format(@"<div id=""{1}-awein"" {2}>{0}</div>", jb.Render(false),
                name, Util.HiddenAttrOrClassHid());
        }
    }
}
