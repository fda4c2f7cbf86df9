/*
 * On Page_Init, attaches the editors to the page's controls, with both ajax editors loading from
 * Meals.ashx; Changed appends the changing control's ID to Log.
 */
using System;
using System.Web.UI;
using Omu.AwesomeWebForms;

public partial class DefaultPage : Page
{
    protected void Page_Init(object sender, EventArgs e)
    {
        Name.TextBox();
        Date.DatePicker();
        Time.TimePicker();
        Meal.AjaxDropdown().Url("Meals.ashx");
        Meals.AjaxCheckboxList().Url("Meals.ashx").Mod("awem.ochkl");
    }

    protected void Changed(object sender, EventArgs e)
    {
        Log.Text += ((Control)sender).ID + " changed. ";
    }
}
