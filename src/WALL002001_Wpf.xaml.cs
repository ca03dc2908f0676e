/*
 * Shows a fixed-size WPF dialog with one of three input panels, chosen by PlaceType 0, 1 or 2,
 * whose boxes are filled from six CMyExtendStr values and written back as parameters of a Revit
 * FamilyInstance. The constructor stores the document, the instance and the six values in fields
 * that every later handler reads. Each panel has three handlers. One validates its controls,
 * closes the window and then writes. One validates and writes but leaves the window open. One only
 * closes. Each write matches FI's parameters by Definition.Name against each value's Str inside a
 * single Revit transaction. A left-button drag moves the visible panel by changing its margin, and
 * Escape closes the window.
 */
using Autodesk.Revit.DB;
using CommonBase;
using CommonPackRevitObj;
using System;
using System.Windows;
using System.Windows.Input;

namespace WallDesign;

public partial class WALL002001_Wpf : Window
{
	/// <summary>
	/// Document the transactions are opened on; it is assigned only in the three recognised
	/// PlaceType branches.
	/// </summary>
	private Document Doc;

	/// <summary>
	/// Instance whose parameters the submit handlers overwrite.
	/// </summary>
	private FamilyInstance FI;

	/// <summary>
	/// Str holds the parameter name to match and int_Num0 or dou_num0 holds the value; exmyStr2 to
	/// exmyStr6 follow the same pairing.
	/// </summary>
	private CMyExtendStr exmyStr1;

	private CMyExtendStr exmyStr2;

	private CMyExtendStr exmyStr3;

	private CMyExtendStr exmyStr4;

	private CMyExtendStr exmyStr5;

	private CMyExtendStr exmyStr6;

	/// <summary>
	/// Pointer position, relative to the window, when the left button went down; the drag offset is
	/// measured from here.
	/// </summary>
	public double mouseX_old;

	public double mouseY_old;

	/// <summary>
	/// Panel margin Left and Top captured at button down, the base that the drag offset is added
	/// to.
	/// </summary>
	public double Left_old;

	public double Top_old;

	/// <summary>
	/// Picks which panel the drag handlers move; the PlaceType 0 branch does not assign it, so it
	/// stays 0 there.
	/// </summary>
	public int placeType;

	/// <summary>
	/// True between left button down and up; only then does a mouse move reposition a panel.
	/// </summary>
	private bool isDrag;

	/// <summary>
	/// Builds the dialog for one PlaceType, showing its panel and copying the six values into its
	/// controls; the caller's FamilyInstance is only stored, never reassigned through the ref.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public WALL002001_Wpf(Rectangle_Structure Rec, Document Doc, ref FamilyInstance FaIns, CMyExtendStr exStr1, CMyExtendStr exStr2, CMyExtendStr exStr3, CMyExtendStr exStr4, CMyExtendStr exStr5, CMyExtendStr exStr6, int PlaceType = 0)
	{
		InitializeComponent();
		// PlaceType 0 uses border: three integer boxes, a checkbox for exStr4 (nonzero is checked)
		// and two boxes for the dou_num0 of exStr5 and exStr6, which ToString("0") rounds, so 12.6
		// shows as 13.
		if (PlaceType == 0)
		{
			this.Doc = Doc;
			FI = FaIns;
			exmyStr1 = exStr1;
			exmyStr2 = exStr2;
			exmyStr3 = exStr3;
			exmyStr4 = exStr4;
			exmyStr5 = exStr5;
			exmyStr6 = exStr6;
			// The window sits at Rec's top-left, and equal Min, Max and actual sizes pin it so it
			// cannot be resized; Rec Left 100 and Right 500 give a fixed width of 400.
			Top = Rec.Top;
			Left = Rec.Left;
			base.Height = Rec.Bottom - Rec.Top;
			base.MaxHeight = Rec.Bottom - Rec.Top;
			base.MinHeight = Rec.Bottom - Rec.Top;
			base.Width = Rec.Right - Rec.Left;
			base.MaxWidth = Rec.Right - Rec.Left;
			base.MinWidth = Rec.Right - Rec.Left;
			border.Visibility = System.Windows.Visibility.Visible;
			// Zero margins start the panel at the top-left; the drag handlers later move it by
			// changing this margin.
			image.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
			border.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
			textBox1.Text = exStr1.int_Num0.ToString();
			textBox2.Text = exStr2.int_Num0.ToString();
			textBox3.Text = exStr3.int_Num0.ToString();
			if (exStr4.int_Num0 == 0)
			{
				checkBox4.IsChecked = false;
			}
			else
			{
				checkBox4.IsChecked = true;
			}
			textBox5.Text = exStr5.dou_num0.ToString("0");
			textBox6.Text = exStr6.dou_num0.ToString("0");
		}
		else if (PlaceType == 1)
		{
			// PlaceType 1 uses border1, and storing placeType makes the drag handlers move
			// border1.
			this.Doc = Doc;
			FI = FaIns;
			placeType = PlaceType;
			exmyStr1 = exStr1;
			exmyStr2 = exStr2;
			exmyStr3 = exStr3;
			exmyStr4 = exStr4;
			exmyStr5 = exStr5;
			exmyStr6 = exStr6;
			Top = Rec.Top;
			Left = Rec.Left;
			base.Height = Rec.Bottom - Rec.Top;
			base.MaxHeight = Rec.Bottom - Rec.Top;
			base.MinHeight = Rec.Bottom - Rec.Top;
			base.Width = Rec.Right - Rec.Left;
			base.MaxWidth = Rec.Right - Rec.Left;
			base.MinWidth = Rec.Right - Rec.Left;
			border1.Visibility = System.Windows.Visibility.Visible;
			image.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
			border1.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
			textBox1_1.Text = exStr1.int_Num0.ToString();
			textBox2_1.Text = exStr2.int_Num0.ToString();
			// A null Str means the value has no parameter: its box is hidden and the submit
			// handlers skip it, keeping its current int_Num0.
			if (exStr3.Str == null)
			{
				textBox3_1.Visibility = System.Windows.Visibility.Hidden;
			}
			else
			{
				textBox3_1.Text = exStr3.int_Num0.ToString();
			}
			if (exStr4.Str == null)
			{
				textBox4_1.Visibility = System.Windows.Visibility.Hidden;
			}
			else
			{
				textBox4_1.Text = exStr4.int_Num0.ToString();
			}
			if (exStr5.Str == null)
			{
				textBox5_1.Visibility = System.Windows.Visibility.Hidden;
			}
			else
			{
				textBox5_1.Text = exStr5.int_Num0.ToString();
			}
			if (exStr6.Str == null)
			{
				textBox6_1.Visibility = System.Windows.Visibility.Hidden;
			}
			else
			{
				textBox6_1.Text = exStr6.int_Num0.ToString();
			}
			// When none of values 3 to 6 has a name, textBlock1_1 gets a fixed placeholder text.
			if (exStr3.Str == null && exStr4.Str == null && exStr5.Str == null && exStr6.Str == null)
			{
				textBlock1_1.Text = "无";
			}
		}
		else
		{
			// Any PlaceType other than 0, 1 or 2 returns here, leaving Doc, FI and the six values
			// unassigned.
			if (PlaceType != 2)
			{
				return;
			}
			this.Doc = Doc;
			FI = FaIns;
			placeType = PlaceType;
			exmyStr1 = exStr1;
			exmyStr2 = exStr2;
			exmyStr3 = exStr3;
			exmyStr4 = exStr4;
			exmyStr5 = exStr5;
			exmyStr6 = exStr6;
			Top = Rec.Top;
			Left = Rec.Left;
			base.Height = Rec.Bottom - Rec.Top;
			base.MaxHeight = Rec.Bottom - Rec.Top;
			base.MinHeight = Rec.Bottom - Rec.Top;
			base.Width = Rec.Right - Rec.Left;
			base.MaxWidth = Rec.Right - Rec.Left;
			base.MinWidth = Rec.Right - Rec.Left;
			border2.Visibility = System.Windows.Visibility.Visible;
			image.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
			border2.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
			textBox1_2.Text = exStr1.int_Num0.ToString();
			textBox2_2.Text = exStr2.int_Num0.ToString();
			// In PlaceType 2, exStr3 is a flag shown by checkBox3_2 (nonzero is checked); the
			// checkbox is hidden below when exStr3 has no name.
			if (exStr3.int_Num0 == 0)
			{
				checkBox3_2.IsChecked = false;
			}
			else
			{
				checkBox3_2.IsChecked = true;
			}
			textBox4_2.Text = exStr4.int_Num0.ToString();
			textBox5_2.Text = exStr5.int_Num0.ToString();
			if (exStr3.Str == null)
			{
				checkBox3_2.Visibility = System.Windows.Visibility.Hidden;
			}
		}
	}

	/// <summary>
	/// Reads panel 0's controls into the six values and collects a message for each box that fails
	/// to parse, so every problem shows in one box. Only when all parses succeed does it close the
	/// window and write the parameters.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void button_Click_System(object sender, RoutedEventArgs e)
	{
		// text stays null until a failure, and += on a null string yields just the message, so
		// null here means no errors.
		string text = null;
		try
		{
			// Convert.ToInt32 throws on empty, non-numeric or out-of-range text, and the bare
			// catch turns that into a message. A value that parsed stays stored even if a later
			// box fails.
			exmyStr1.int_Num0 = System.Convert.ToInt32(textBox1.Text);
		}
		catch
		{
			text += "板材模板ID不能未空，且只能是整数；";
		}
		try
		{
			exmyStr2.int_Num0 = System.Convert.ToInt32(textBox2.Text);
		}
		catch
		{
			text += "构件模板ID不能为空，且只能是整数；";
		}
		try
		{
			exmyStr3.int_Num0 = System.Convert.ToInt32(textBox3.Text);
		}
		catch
		{
			text += "工厂ID不能未空，且只能是整数；";
		}
		// IsChecked is a nullable bool, so an indeterminate checkbox counts as unchecked and
		// stores 0.
		if (checkBox4.IsChecked == true)
		{
			exmyStr4.int_Num0 = 1;
		}
		else
		{
			exmyStr4.int_Num0 = 0;
		}
		try
		{
			exmyStr5.dou_num0 = System.Convert.ToDouble(textBox5.Text);
		}
		catch
		{
			text += "下端耳朵高度不能未空，且只能是数值（毫米）；";
		}
		try
		{
			exmyStr6.dou_num0 = System.Convert.ToDouble(textBox6.Text);
		}
		catch
		{
			text += "上端耳朵高度不能未空，且只能是数值（毫米）；";
		}
		if (text != null)
		{
			text += "请修改！";
			System.Windows.MessageBox.Show(text);
		}
		else
		{
			// The window closes before the transaction, so the write runs after the dialog is
			// gone; Revit accepts document changes only inside a started transaction.
			Close();
			using Transaction t = new Transaction(Doc, "Family Parameter Set");
			t.Start();
			// Each parameter's name is compared with the six Str values in order and the first
			// match wins, so if two values share a name only the earlier one is written.
			foreach (Parameter parameter in FI.Parameters)
			{
				if (parameter.Definition.Name == exmyStr1.Str)
				{
					parameter.Set(exmyStr1.int_Num0);
				}
				else if (parameter.Definition.Name == exmyStr2.Str)
				{
					parameter.Set(exmyStr2.int_Num0);
				}
				else if (parameter.Definition.Name == exmyStr3.Str)
				{
					parameter.Set(exmyStr3.int_Num0);
				}
				else if (parameter.Definition.Name == exmyStr4.Str)
				{
					parameter.Set(exmyStr4.int_Num0);
				}
				else if (parameter.Definition.Name == exmyStr5.Str)
				{
					// The box is in millimetres, and dividing by 304.8 gives Revit's internal
					// feet; 609.6 mm becomes 2.0.
					parameter.Set(exmyStr5.dou_num0 / 304.8);
				}
				else if (parameter.Definition.Name == exmyStr6.Str)
				{
					parameter.Set(exmyStr6.dou_num0 / 304.8);
				}
			}
			// Commit applies every Set made in the loop together under the transaction's name.
			t.Commit();
		}
	}

	/// <summary>
	/// Same validation and write as button_Click_System, but the window stays open afterwards, so
	/// the user can keep editing and write again.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void button1_Click_System(object sender, RoutedEventArgs e)
	{
		string text = null;
		try
		{
			exmyStr1.int_Num0 = System.Convert.ToInt32(textBox1.Text);
		}
		catch
		{
			text += "板材模板ID不能未空，且只能是整数；";
		}
		try
		{
			exmyStr2.int_Num0 = System.Convert.ToInt32(textBox2.Text);
		}
		catch
		{
			text += "构件模板ID不能为空，且只能是整数；";
		}
		try
		{
			exmyStr3.int_Num0 = System.Convert.ToInt32(textBox3.Text);
		}
		catch
		{
			text += "工厂ID不能未空，且只能是整数；";
		}
		if (checkBox4.IsChecked == true)
		{
			exmyStr4.int_Num0 = 1;
		}
		else
		{
			exmyStr4.int_Num0 = 0;
		}
		try
		{
			exmyStr5.dou_num0 = System.Convert.ToDouble(textBox5.Text);
		}
		catch
		{
			text += "下端耳朵高度不能未空，且只能是数值（毫米）；";
		}
		try
		{
			exmyStr6.dou_num0 = System.Convert.ToDouble(textBox6.Text);
		}
		catch
		{
			text += "上端耳朵高度不能未空，且只能是数值（毫米）；";
		}
		if (text != null)
		{
			text += "请修改！";
			System.Windows.MessageBox.Show(text);
			// Returning on any error means no parameter is touched until every box parses.
			return;
		}
		using Transaction t = new Transaction(Doc, "Family Parameter Set");
		t.Start();
		foreach (Parameter parameter in FI.Parameters)
		{
			if (parameter.Definition.Name == exmyStr1.Str)
			{
				parameter.Set(exmyStr1.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr2.Str)
			{
				parameter.Set(exmyStr2.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr3.Str)
			{
				parameter.Set(exmyStr3.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr4.Str)
			{
				parameter.Set(exmyStr4.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr5.Str)
			{
				parameter.Set(exmyStr5.dou_num0 / 304.8);
			}
			else if (parameter.Definition.Name == exmyStr6.Str)
			{
				parameter.Set(exmyStr6.dou_num0 / 304.8);
			}
		}
		t.Commit();
	}

	/// <summary>
	/// Closes without writing, though values parsed during an earlier failed submit remain in the
	/// fields.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void button2_Click_Cancel(object sender, RoutedEventArgs e)
	{
		Close();
	}

	/// <summary>
	/// While dragging, sets the active panel's left and top margin to its start margin plus twice
	/// the pointer movement; a start Left of 10 with the pointer moving from x 100 to 130 gives 10
	/// + 30 × 2 = 70.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void window_MouseMove_S(object sender, System.Windows.Input.MouseEventArgs e)
	{
		// The position is relative to this window, matching the point stored at button down.
		System.Windows.Point point = Mouse.GetPosition(this);
		if (isDrag)
		{
			if (placeType == 0)
			{
				double x = point.X;
				double y = point.Y;
				border.Margin = new Thickness(Left_old + (x - mouseX_old) * 2.0, Top_old + (y - mouseY_old) * 2.0, 0.0, 0.0);
			}
			else if (placeType == 1)
			{
				double x2 = point.X;
				double y2 = point.Y;
				border1.Margin = new Thickness(Left_old + (x2 - mouseX_old) * 2.0, Top_old + (y2 - mouseY_old) * 2.0, 0.0, 0.0);
			}
			else if (placeType == 2)
			{
				double x3 = point.X;
				double y3 = point.Y;
				border2.Margin = new Thickness(Left_old + (x3 - mouseX_old) * 2.0, Top_old + (y3 - mouseY_old) * 2.0, 0.0, 0.0);
			}
		}
	}

	/// <summary>
	/// Starts a drag by recording the pointer and the current margin of the panel chosen by
	/// placeType, which MouseMove then offsets from.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void window_MouseLeftButtonDown_S(object sender, System.Windows.Input.MouseButtonEventArgs e)
	{
		System.Windows.Point point = Mouse.GetPosition(this);
		isDrag = true;
		mouseX_old = point.X;
		mouseY_old = point.Y;
		if (placeType == 0)
		{
			Left_old = border.Margin.Left;
			Top_old = border.Margin.Top;
		}
		else if (placeType == 1)
		{
			Left_old = border1.Margin.Left;
			Top_old = border1.Margin.Top;
		}
		else if (placeType == 2)
		{
			Left_old = border2.Margin.Left;
			Top_old = border2.Margin.Top;
		}
	}

	/// <summary>
	/// Ends the drag; the panel keeps its last margin, and the next press reads that margin as its
	/// new start.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void window_MouseLeftButtonUp_S(object sender, System.Windows.Input.MouseButtonEventArgs e)
	{
		isDrag = false;
		mouseX_old = 0.0;
		mouseX_old = 0.0;
		Left_old = 0.0;
		Top_old = 0.0;
	}

	/// <summary>
	/// PlaceType 1 version: every value is an integer, and a value whose Str is null is neither
	/// parsed nor written, so its hidden box is ignored. It closes the window before writing.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void button_Click_System1(object sender, RoutedEventArgs e)
	{
		string text = null;
		try
		{
			// The Str check sits inside the try, so a skipped box can never add an error message.
			if (exmyStr1.Str != null)
			{
				exmyStr1.int_Num0 = System.Convert.ToInt32(textBox1_1.Text);
			}
		}
		catch
		{
			text += "板材模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr2.Str != null)
			{
				exmyStr2.int_Num0 = System.Convert.ToInt32(textBox2_1.Text);
			}
		}
		catch
		{
			text += "套管模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr3.Str != null)
			{
				exmyStr3.int_Num0 = System.Convert.ToInt32(textBox3_1.Text);
			}
		}
		catch
		{
			text += "螺丝模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr4.Str != null)
			{
				exmyStr4.int_Num0 = System.Convert.ToInt32(textBox4_1.Text);
			}
		}
		catch
		{
			text += "螺母模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr5.Str != null)
			{
				exmyStr5.int_Num0 = System.Convert.ToInt32(textBox5_1.Text);
			}
		}
		catch
		{
			text += "丁字码模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr6.Str != null)
			{
				exmyStr6.int_Num0 = System.Convert.ToInt32(textBox6_1.Text);
			}
		}
		catch
		{
			text += "灰板材模板ID不能未空，且只能是整数；";
		}
		if (text != null)
		{
			text += "请修改！";
			System.Windows.MessageBox.Show(text);
			return;
		}
		Close();
		using Transaction t = new Transaction(Doc, "Family Parameter Set");
		t.Start();
		foreach (Parameter parameter in FI.Parameters)
		{
			if (parameter.Definition.Name == exmyStr1.Str)
			{
				parameter.Set(exmyStr1.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr2.Str)
			{
				parameter.Set(exmyStr2.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr3.Str)
			{
				parameter.Set(exmyStr3.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr4.Str)
			{
				parameter.Set(exmyStr4.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr5.Str)
			{
				// Unlike panel 0, values 5 and 6 are written here as integers with no millimetre
				// conversion.
				parameter.Set(exmyStr5.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr6.Str)
			{
				parameter.Set(exmyStr6.int_Num0);
			}
		}
		t.Commit();
	}

	/// <summary>
	/// Same as button_Click_System1, but the window stays open after writing.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void button1_Click_System1(object sender, RoutedEventArgs e)
	{
		string text = null;
		try
		{
			if (exmyStr1.Str != null)
			{
				exmyStr1.int_Num0 = System.Convert.ToInt32(textBox1_1.Text);
			}
		}
		catch
		{
			text += "板材模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr2.Str != null)
			{
				exmyStr2.int_Num0 = System.Convert.ToInt32(textBox2_1.Text);
			}
		}
		catch
		{
			text += "套管模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr3.Str != null)
			{
				exmyStr3.int_Num0 = System.Convert.ToInt32(textBox3_1.Text);
			}
		}
		catch
		{
			text += "螺丝模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr4.Str != null)
			{
				exmyStr4.int_Num0 = System.Convert.ToInt32(textBox4_1.Text);
			}
		}
		catch
		{
			text += "螺母模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr5.Str != null)
			{
				exmyStr5.int_Num0 = System.Convert.ToInt32(textBox5_1.Text);
			}
		}
		catch
		{
			text += "丁字码模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr6.Str != null)
			{
				exmyStr6.int_Num0 = System.Convert.ToInt32(textBox6_1.Text);
			}
		}
		catch
		{
			text += "灰板材模板ID不能未空，且只能是整数；";
		}
		if (text != null)
		{
			text += "请修改！";
			System.Windows.MessageBox.Show(text);
			return;
		}
		using Transaction t = new Transaction(Doc, "Family Parameter Set");
		t.Start();
		foreach (Parameter parameter in FI.Parameters)
		{
			if (parameter.Definition.Name == exmyStr1.Str)
			{
				parameter.Set(exmyStr1.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr2.Str)
			{
				parameter.Set(exmyStr2.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr3.Str)
			{
				parameter.Set(exmyStr3.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr4.Str)
			{
				parameter.Set(exmyStr4.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr5.Str)
			{
				parameter.Set(exmyStr5.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr6.Str)
			{
				parameter.Set(exmyStr6.int_Num0);
			}
		}
		t.Commit();
	}

	/// <summary>
	/// Closes the PlaceType 1 panel's window without writing.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void button2_Click_Cancel1(object sender, RoutedEventArgs e)
	{
		Close();
	}

	/// <summary>
	/// PlaceType 2 version: values 1, 2, 4 and 5 come from boxes and value 3 from checkBox3_2,
	/// while value 6 is never read or written. It closes the window before writing.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void button_Click_System2(object sender, RoutedEventArgs e)
	{
		string text = null;
		try
		{
			if (exmyStr1.Str != null)
			{
				exmyStr1.int_Num0 = System.Convert.ToInt32(textBox1_2.Text);
			}
		}
		catch
		{
			text += "板材模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr2.Str != null)
			{
				exmyStr2.int_Num0 = System.Convert.ToInt32(textBox2_2.Text);
			}
		}
		catch
		{
			text += "灰板材模板ID不能未空，且只能是整数；";
		}
		// exmyStr3 takes the checkbox state even when exmyStr3.Str is null and the checkbox is
		// hidden.
		if (checkBox3_2.IsChecked == true)
		{
			exmyStr3.int_Num0 = 1;
		}
		else
		{
			exmyStr3.int_Num0 = 0;
		}
		try
		{
			if (exmyStr4.Str != null)
			{
				exmyStr4.int_Num0 = System.Convert.ToInt32(textBox4_2.Text);
			}
		}
		catch
		{
			text += "墙连接板材模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr5.Str != null)
			{
				exmyStr5.int_Num0 = System.Convert.ToInt32(textBox5_2.Text);
			}
		}
		catch
		{
			text += "灰墙连接板材模板ID不能未空，且只能是整数；";
		}
		if (text != null)
		{
			text += "请修改！";
			System.Windows.MessageBox.Show(text);
		}
		else
		{
			Close();
			using Transaction t = new Transaction(Doc, "Family Parameter Set");
			t.Start();
			// Only five names are matched, so a parameter named like exmyStr6.Str is left
			// unchanged.
			foreach (Parameter parameter in FI.Parameters)
			{
				if (parameter.Definition.Name == exmyStr1.Str)
				{
					parameter.Set(exmyStr1.int_Num0);
				}
				else if (parameter.Definition.Name == exmyStr2.Str)
				{
					parameter.Set(exmyStr2.int_Num0);
				}
				else if (parameter.Definition.Name == exmyStr3.Str)
				{
					parameter.Set(exmyStr3.int_Num0);
				}
				else if (parameter.Definition.Name == exmyStr4.Str)
				{
					parameter.Set(exmyStr4.int_Num0);
				}
				else if (parameter.Definition.Name == exmyStr5.Str)
				{
					parameter.Set(exmyStr5.int_Num0);
				}
			}
			t.Commit();
		}
	}

	/// <summary>
	/// Same as button_Click_System2, but the window stays open after writing.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void button1_Click_System2(object sender, RoutedEventArgs e)
	{
		string text = null;
		try
		{
			if (exmyStr1.Str != null)
			{
				exmyStr1.int_Num0 = System.Convert.ToInt32(textBox1_2.Text);
			}
		}
		catch
		{
			text += "板材模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr2.Str != null)
			{
				exmyStr2.int_Num0 = System.Convert.ToInt32(textBox2_2.Text);
			}
		}
		catch
		{
			text += "灰板材模板ID不能未空，且只能是整数；";
		}
		if (checkBox3_2.IsChecked == true)
		{
			exmyStr3.int_Num0 = 1;
		}
		else
		{
			exmyStr3.int_Num0 = 0;
		}
		try
		{
			if (exmyStr4.Str != null)
			{
				exmyStr4.int_Num0 = System.Convert.ToInt32(textBox4_2.Text);
			}
		}
		catch
		{
			text += "墙连接板材模板ID不能未空，且只能是整数；";
		}
		try
		{
			if (exmyStr5.Str != null)
			{
				exmyStr5.int_Num0 = System.Convert.ToInt32(textBox5_2.Text);
			}
		}
		catch
		{
			text += "灰墙连接板材模板ID不能未空，且只能是整数；";
		}
		if (text != null)
		{
			text += "请修改！";
			System.Windows.MessageBox.Show(text);
			return;
		}
		using Transaction t = new Transaction(Doc, "Family Parameter Set");
		t.Start();
		foreach (Parameter parameter in FI.Parameters)
		{
			if (parameter.Definition.Name == exmyStr1.Str)
			{
				parameter.Set(exmyStr1.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr2.Str)
			{
				parameter.Set(exmyStr2.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr3.Str)
			{
				parameter.Set(exmyStr3.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr4.Str)
			{
				parameter.Set(exmyStr4.int_Num0);
			}
			else if (parameter.Definition.Name == exmyStr5.Str)
			{
				parameter.Set(exmyStr5.int_Num0);
			}
		}
		t.Commit();
	}

	/// <summary>
	/// Closes the PlaceType 2 panel's window without writing.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void button2_Click_Cancel2(object sender, RoutedEventArgs e)
	{
		Close();
	}

	/// <summary>
	/// Escape closes the window from any panel without writing anything.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
	{
		if (e.Key == Key.Escape)
		{
			Close();
		}
	}
}
