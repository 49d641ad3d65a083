namespace Moadian_Win
{
    /// <summary>
    /// Lays out the small forms' labelled text boxes, one row each; returns the top of the next row.
    /// </summary>
    internal static class FormFields
    {
        public static int Add(Form form, params (string label, TextBox box)[] fields)
        {
            int top = 15;
            foreach (var (label, box) in fields)
            {
                form.Controls.Add(new Label { Text = label, Left = 10, Top = top + 3, Width = 100 });
                box.SetBounds(115, top, 250, 23);
                form.Controls.Add(box);
                top += 35;
            }
            form.Width = 400;
            form.Height = top + 90;
            return top;
        }
    }
}
