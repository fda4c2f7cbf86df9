/*
 * A fluent wrapper that writes numeric options straight into the TextBox given to it. Each call
 * changes that textbox and returns the same wrapper for chaining.
 */
namespace Omu.AwesomeMvc
{
	public class NumericCfg
	{
	    private readonly TextBox textbox;

	    public NumericCfg(TextBox textbox)
	    {
	        this.textbox = textbox;
	    }

	    public NumericCfg ShowSpinners(bool o)
	    {
	        textbox.showSpinners = o;
	        return this;
	    }

	    public NumericCfg Step(double o)
	    {
	        textbox.step = o;
	        return this;
	    }

	    public NumericCfg Decimals(int count = 0)
	    {
	        textbox.decimals = count;
	        return this;
	    }

	    public NumericCfg Max(double maxValue)
	    {
	        textbox.max = maxValue;
	        return this;
	    }

	    public NumericCfg Min(double minValue)
	    {
	        textbox.min = minValue;
	        return this;
	    }

	    /// <summary>
	    /// Only switches negative values on; nothing here turns them back off.
	    /// </summary>
	    public NumericCfg AllowNegative()
	    {
	        textbox.allowNegative = true;
	        return this;
	    }
	}
}
