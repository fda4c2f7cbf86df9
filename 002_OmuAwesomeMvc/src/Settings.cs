/*
 * Process-wide defaults for the helpers, kept in static fields so that a change applies to helpers
 * created afterwards. Each nested class matches one widget, and helpers such as Lookup read theirs
 * with Extensions.ReadSettings(this, typeof(Settings.Lookup)) in their constructor. When GetText
 * is set, it supplies localized text for each widget and key after those settings are read.
 */
using System;
using System.Linq;

namespace Omu.AwesomeMvc
{
	public static class Settings
	{
		public static bool HtmlEncodeEnabled = true;
		public static Action<CheckBox> CheckboxModFunc;
		public static string ContextKey = "__AweContextPrefix";
		public static bool StringFilterIgnoreCase = false;
		public static bool UseInlineStyleAndJS = true;
		/// <summary>
		/// Called as GetText(widget, key), for example GetText("Lookup", "Title"). A null result
		/// keeps the current value, and a null GetText skips localization entirely.
		/// </summary>
		public static Func<string, string, string> GetText;

		public static class Grid
		{
			public static bool LoadOnParentChange = true;
			public static bool SingleColumnSort = false;
			public static string GroupBarText = "Drag a column header and drop it here to group by that column";
			public static bool Groupable = true;
			public static bool Sortable = true;
			public static bool Reorderable = false;
			public static int ColumnWidth = 140;
			public static bool GroupRemovable = true;
			public static bool ShowGroupHeader = true;
			public static bool ShowGroupedColumn = true;
            public static bool ShowFooter = true;
            public static bool ShowHeader = true;
            public static bool CollapseOnHeaderClick = true;
		}

		public static class Autocomplete
		{
			public static bool GeneratePropId = false;
			/// <summary>
			/// A composite format string with one slot; with "Category" it gives "CategoryId".
			/// </summary>
			public static string IdFormat = "{0}Id";
			public static int Delay = 300;
			public static int MinLength = 1;
		}

		public static class AjaxList
		{
			public static bool LoadOnParentChange = true;
			public static string MoreText = "more";
            public static bool SearchOnChange = true;
		}

		public static class Form
		{
			public static bool FillFormOnContent = false;
			public static bool UseAjax = true;
			public static string FormClass = "aweform";
			public static bool Confirm = false;
			public static class ConfirmOptions
			{
				public static string Title = "please confirm";
				public static int Width = 500;
				public static int Height = 200;
				public static string YesText = "Yes";
				public static string NoText = "No";
				public static bool Modal = true;
				public static string Message = "Are you sure you want to perform this action ?";
			}
		}

		public static class Lookup
		{
			/// <summary>
			/// A width of 0 is the default. The helpers send the width together with a flag that
			/// tells whether Width was called.
			/// </summary>
			public static int Width = 0;
			public static int Height = 400;
			public static bool Modal = false;
			public static bool ClearButton = false;
			public static bool Fullscreen = false;
			public static string OkText = "OK";
			public static string CancelText = "Cancel";
			public static string Title = "please select an item";
			/// <summary>
			/// MultiLookup also uses this to resolve its search URL when none is given.
			/// </summary>
			public static string SearchAction = "Search";
			public static string MoreText = "more";
			public static string SearchText = "Search";
            /// <summary>
            /// The button texts are written into the button's icon span as given.
            /// </summary>
            public static string ClearButtonText = "";
			public static string PopupButtonText = "";
            public static bool SearchOnChange = true;
            public static bool HighlightChange = false;
		}

		public static class MultiLookup
		{
			public static int Width = 0;
			public static int Height = 500;
			public static bool Modal = false;
			public static bool ClearButton = false;
			public static bool Fullscreen = false;
			public static string OkText = "OK";
			public static string CancelText = "Cancel";
			public static string Title = "please select some items";
			/// <summary>
			/// The action name for the selected-items URL when SelectedUrl is not called.
			/// </summary>
			public static string SelectedAction = "Selected";
			public static string MoreText = "more";
			public static string SearchText = "Search";
            public static string ClearButtonText = "";
			public static string PopupButtonText = "";
            public static bool SearchOnChange = true;
            public static bool DragAndDrop = true;
            public static bool HighlightChange = false;
		}

		/// <summary>
		/// Read by PopupFormActionBase; the Popup class below is read by PopupActionBase.
		/// </summary>
		public static class PopupForm
		{
			public static int Width = 700;
			public static int Height = 330;
			public static bool Modal = false;
			public static bool Fullscreen = false;
			public static bool RefreshOnSuccess = false;
			public static bool Resizable = false;
			public static string OkText = "OK";
			public static string CancelText = "Cancel";
		}

		public static class Popup
		{
			public static int Width = 700;
			public static int Height = 330;
			public static bool Modal = false;
			public static bool Fullscreen = false;
            /// <summary>
            /// Unlike PopupForm, plain popups default to resizable.
            /// </summary>
            public static bool Resizable = true;
		}

		public static class DatePicker
		{
			public static bool ChangeYear = false;
			public static bool ChangeMonth = false;
			public static string DateFormat = null;
            public static bool? IsRtl = null;
			public static bool ClearButton = false;
			public static string ClearButtonText = "";
			public static string PopupButtonText = "";
		}
	}
}
