/*
 * A grid map editor for placing terrain types. A tool choice sets painterInt, New lays out a grid
 * of rectangles and records each cell's centre in a ControlPoint, and a left click paints the cell
 * nearest the pointer. Export writes a header and one two-character token per cell, and import
 * reads that text back, rebuilding the grid through new_Click before applying each cell's type.
 * The rect and CP arrays share one index, i * col + j. col and row change only when New runs, so
 * the size chosen in the boxes is pending until then.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.IO;

namespace MapMaker_StrategicAdvantage
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The grid is at most 30 by 30, so both arrays hold 900 cells. size is the rectangle side
        /// in pixels, one less than the 16-pixel pitch, which leaves a 1-pixel gap between cells.
        /// </summary>
        private const int MAXC = 30;
        private const int MAXR = 30;
        private const int MAX = MAXC * MAXR;
        private const int size = 15;

        /// <summary>
        /// The type code that clicks and New give to cells; it indexes textmap on export.
        /// </summary>
        private int painterInt;
        
        /// <summary>
        /// coltemp and rowtemp hold the boxes' values until new_Click copies them into col and row.
        /// cell is a scratch index.
        /// </summary>
        private int col, row, coltemp, rowtemp, cell;
        /// <summary>
        /// The cell type is the index here, so type 4 exports as "40"; getType maps tokens back to
        /// types.
        /// </summary>
        private string[] textmap = { "00", "10", "20", "30", "40", "50", "60", "70", "80", "90" };
        private string locationS, mapsizeS;

        
        private string importText, exportText;

        /// <summary>
        /// The two arrays are parallel: rect[k] draws the cell whose centre and type are in CP[k].
        /// </summary>
        private Rectangle[] rect = new Rectangle[MAX];
        private ControlPoint[] CP = new ControlPoint[MAX];

        public MainWindow()
        {
            InitializeComponent();
            painterInt = 0;
            col = 1;
            row = 1;
            cell = 1;
            locationS = "Woodland";
            mapsizeS = "Small";

            rect = new Rectangle[MAX];
            CP = new ControlPoint[MAX];

            // Every rectangle is created once with its size, so new_Click only positions and
            // colours existing ones.
            for (int i = 0; i < MAX; i++)
            {
                rect[i] = new Rectangle();

                rect[i].Width = size;
                rect[i].Height = size;
                CP[i] = new ControlPoint();
            }

        }

        /// <summary>
        /// Each tool handler stores the type code that colorRect and textmap use for that tool.
        /// </summary>
        private void ground_Checked(object sender, RoutedEventArgs e)
        {
            painterInt = 0;
        }

        private void hedge_Checked(object sender, RoutedEventArgs e)
        {
            painterInt = 1;
        }

        private void bush_Checked(object sender, RoutedEventArgs e)
        {
            painterInt = 2;
        }

        private void rock_Checked(object sender, RoutedEventArgs e)
        {
            painterInt = 4;
        }

        private void p1_Checked(object sender, RoutedEventArgs e)
        {
            painterInt = 5;
        }

        private void p2_Checked(object sender, RoutedEventArgs e)
        {
            painterInt = 6;
        }

        private void column_Changed(object sender, EventArgs e)
        {
            int value;
            // Text that does not parse leaves the pending value unchanged.
            if (int.TryParse(columnBox.Text, out value)) coltemp = value;
        }

        private void row_Changed(object sender, EventArgs e)
        {
            int value;
            if (int.TryParse(rowBox.Text, out value)) rowtemp = value;
        }

        private void extras_Changed(object sender, EventArgs e)
        {
            locationS = location.Text;
            mapsizeS = mapsize.Text;
        }

        private void mouse_left_up(object sender, MouseButtonEventArgs e)
        {
            // A cell is painted when the click is within 8 pixels of its centre on both axes,
            // which covers its 16-pixel square. For example, a click at (20,10) matches cell 1,
            // whose centre is (23,7).
            for (int i = 0; i < row * col; i++)
                if (Math.Abs(CP[i].point.X - e.GetPosition(canvasBox).X) < 8 &&
                    Math.Abs(CP[i].point.Y - e.GetPosition(canvasBox).Y) < 8)
                {
                    CP[i].type = painterInt;
                    colorRect(i);
                }
        }

        private void new_Click(object sender, RoutedEventArgs e)
        {
            // The canvas is cleared first because WPF will not add an element that already has a
            // parent, and these rectangles are reused.
            canvasBox.Children.Clear();

            row = rowtemp;
            col = coltemp;

            for (int i = 0; i < row; i++)
                for (int j = 0; j < col; j++)
                {
                    cell = i * col + j;

                    // size / 2 is integer division and gives 7. The cell at j=2, i=1 is therefore
                    // centred at (39,23), and its rectangle spans 32 to 47 across.
                    CP[cell].point.X = j * 16 + size / 2;
                    CP[cell].point.Y = i * 16 + size / 2;

                    // Every new cell takes the current tool's type, so New fills the grid with the
                    // selected terrain.
                    colorNew(cell);

                    canvasBox.Children.Add(rect[cell]);
                    Canvas.SetLeft(rect[cell], j * 16);
                    Canvas.SetTop(rect[cell], i * 16);
                }
        }

        private void import_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.FileName = "";
            ofd.DefaultExt = ".txt";
            ofd.Filter = "Text documents (.txt)|*.txt";

            if (ofd.ShowDialog() == true)
            {
                using (StreamReader sr = new StreamReader(ofd.FileName))
                {
                    importText = sr.ReadToEnd();
                }
                textBox.Text = importText;
                makeMap(sender, e);
            }
        }

        private void export_Click(object sender, RoutedEventArgs e)
        {
            coltemp = col;
            rowtemp = row;
            // Selecting the committed sizes makes the boxes' text, which is read on the next line,
            // match col and row.
            columnBox.SelectedIndex = coltemp - 1;
            rowBox.SelectedIndex = rowtemp - 1;
            
            // The header is four space-separated fields, such as "12 8 Woodland Small".
            exportText = columnBox.Text + " " + rowBox.Text + " " + locationS + " " + mapsizeS + "\r\n";


            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    cell = i * col + j;
                    // Tokens are separated by single spaces. Rows are joined by CR LF with none
                    // after the last row, and WriteLine adds one final line break.
                    exportText += textmap[CP[cell].type];

                    if (j < col - 1) exportText += " ";

                }
                if (i < row - 1)  exportText += "\r\n";
            }

            textBox.Text = exportText;
           
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.FileName = "New Map";
            sfd.DefaultExt = ".txt";
            sfd.Filter = "Text documents (.txt)|*.txt";

            if (sfd.ShowDialog() == true)
            {
                using (StreamWriter sw = new StreamWriter(sfd.FileName, false))
                {
                    sw.WriteLine(exportText);

                }
            }
        }

        private void colorNew(int i)
        {
            CP[i].type = painterInt;
            colorRect(i);
        }

        private void colorRect(int i)
        {
            // Types 3, 7, 8 and 9 all draw red. Any other value leaves the previous fill
            // unchanged.
            if (CP[i].type == 0) rect[i].Fill = Brushes.BurlyWood;

            if (CP[i].type == 1) rect[i].Fill = Brushes.DimGray;

            if (CP[i].type == 2) rect[i].Fill = Brushes.Green;

            if (CP[i].type == 3) rect[i].Fill = Brushes.Red;

            if (CP[i].type == 4) rect[i].Fill = Brushes.SaddleBrown;

            if (CP[i].type == 5) rect[i].Fill = Brushes.Gold;

            if (CP[i].type == 6) rect[i].Fill = Brushes.Silver;

            if (CP[i].type == 7) rect[i].Fill = Brushes.Red;

            if (CP[i].type == 8) rect[i].Fill = Brushes.Red;

            if (CP[i].type == 9) rect[i].Fill = Brushes.Red;
        }

        private int getType(string s)
        {
            // A token not in the list maps to type 0.
            int x = 0;
            if (s.Equals("00")) x = 0;
            if (s.Equals("10")) x = 1;
            if (s.Equals("20")) x = 2;
            if (s.Equals("30")) x = 3;
            if (s.Equals("40")) x = 4;
            if (s.Equals("50")) x = 5;
            if (s.Equals("60")) x = 6;
            if (s.Equals("70")) x = 7;
            if (s.Equals("80")) x = 8;
            if (s.Equals("90")) x = 9;
            return x;
        }

        private void extrasIn()
        {
                // Values other than those listed leave the combo box selection unchanged.
                if (locationS.Equals("Woodland"))   location.SelectedIndex = 0;

                if (mapsizeS.Equals("Small")) mapsize.SelectedIndex = 0;
                if (mapsizeS.Equals("Medium")) mapsize.SelectedIndex = 1;
                if (mapsizeS.Equals("Large")) mapsize.SelectedIndex = 2;

        }

        private void makeMap(object sender, RoutedEventArgs e)
        {

            // The file is a header line "columns rows location mapsize" followed by one row of
            // cell tokens per line. Line breaks (CR LF or LF alone) and spaces all separate
            // tokens, so that all tokens land in one array, and the cells start at index 4.
            string[] tokens = importText.Split(new char[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // A file that is not a map of 1 to 30 columns and rows with a token for every cell is
            // refused, and the grid stays as it was.
            int columns, rows;
            if (tokens.Length < 4 || !int.TryParse(tokens[0], out columns) || !int.TryParse(tokens[1], out rows) ||
                columns < 1 || columns > MAXC || rows < 1 || rows > MAXR || tokens.Length < 4 + columns * rows)
            {
                MessageBox.Show("This file is not a map.", "Import");
                return;
            }
            coltemp = columns;
            rowtemp = rows;
            // The location and map size are stored exactly as read, and extrasIn then selects the
            // matching items.
            locationS = tokens[2];
            mapsizeS = tokens[3];

            columnBox.SelectedIndex = coltemp - 1;
            rowBox.SelectedIndex = rowtemp - 1;

            extrasIn();

            // new_Click commits coltemp and rowtemp to col and row and lays out the grid filled
            // with the current tool. The loop below then overwrites each cell's type. The earlier
            // check ensures there is a token for each of the row * col cells.
            new_Click(sender, e);

            for (int i = 0; i < row * col; i++)
            {
                CP[i].type = getType(tokens[i + 4]);
                colorRect(i);
            }
        }
    }

    /// <summary>
    /// ControlPoint is a struct, so writing to CP[cell].point.X changes the array element itself.
    /// </summary>
    internal struct ControlPoint
    {
        public Point point;
        public int type;
    }
}
