/*
 * Lets the user choose which parts are shown, rename or recolor them, add new ones, and apply one
 * of two built-in color presets. Each grid row mirrors the PartInformation at the same index in
 * partDataList, so every handler that adds, edits or rebuilds rows updates both together.
 * createLists copies the checkbox column back into partDataList and flattens it into the public
 * name, color and used lists, which the save writes to a file. The edit panel runs on shared
 * state: isAddPart picks add or edit mode, modifyRowNo holds the row being edited, and
 * isSelectColor records that a color was picked through the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Drawing;
using System.Data.OleDb;
using System.Drawing.Drawing2D;
using System.Resources;

namespace TORDAFEN
{
    public class DisplaySettingsForm : Form
    {
        public List<int> isUsedList = new List<int>();
        private int modifyRowNo = -1;

        /// <summary>
        /// Flat name, color and used lists, rebuilt from partDataList by createLists. They are
        /// public, so a caller can read them after the dialog closes.
        /// </summary>
        public List<string> partNameList = new List<string>();
        public List<Color> partColorList = new List<Color>();
        public List<int> partUsedList = new List<int>();
        public List<string> newPartNameList = new List<string>();
        public List<Color> newPartColorList = new List<Color>();
        public List<int> newPartUsedList = new List<int>();
        /// <summary>
        /// Collects log lines from the button handlers. This form only appends to it and never
        /// writes it anywhere.
        /// </summary>
        public List<string> writeLogList = new List<string>();

        /// <summary>
        /// Holds one entry per grid row, in the same order. The handlers reach rows and entries by
        /// a shared index, so the two must never drift apart.
        /// </summary>
        public List<PartInformation> partDataList = new List<PartInformation>(); //buurigirishidewa partDataList wo tsukau

        /// <summary>
        /// 1 means the edit panel is adding a new part, and 0 means it is editing the row in
        /// modifyRowNo.
        /// </summary>
        private int isAddPart;
        /// <summary>
        /// Set to 1 only when the color dialog returns OK. Add mode refuses to accept until it is
        /// set.
        /// </summary>
        private int isSelectColor;
        /// <summary>
        /// Set true after a part is added or edited, and cleared only when buttonSave_Click
        /// finishes writing without an exception.
        /// </summary>
        public bool isPartListNeedSave;

        /// <summary>
        /// Fills the grid and partDataList from three parallel lists. usedList and colorList are
        /// indexed by the same i as nameList, so each must hold at least nameList.Count items.
        /// </summary>
        public DisplaySettingsForm(List<string> nameList, List<int>usedList,List<Color>colorList)
        {
            InitializeComponent();

            InitializeDataGrid(nameList, usedList, colorList);
        }

        /// <summary>
        /// Looks up localized captions and messages. Every lookup passes CultureClass.culture.
        /// </summary>
        private ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(StandardForm).Assembly);

        /// <summary>
        /// Leaves the grid empty. Rows appear only after partDataList has been filled and
        /// createDataGrid has been called.
        /// </summary>
        public DisplaySettingsForm()
        {
            InitializeComponent();
            adjustCulture();
        }
        
        /// <summary>
        /// Sets each caption from a resource key. buttonAccept and buttonOK share one key, and
        /// buttonReset and buttonCancel share another, so each pair always shows the same text.
        /// </summary>
        private void adjustCulture() {
            this.Text = rm.GetString("String122", CultureClass.culture);
            this.labelTitle.Text = rm.GetString("String141", CultureClass.culture);
            
            this.buttonAddPart.Text = rm.GetString("String087", CultureClass.culture);

            this.label4.Text = rm.GetString("String144", CultureClass.culture);
            this.label1.Text = rm.GetString("String127", CultureClass.culture);
            this.label2.Text = rm.GetString("String084", CultureClass.culture);

            this.buttonModifyColor.Text = rm.GetString("String143", CultureClass.culture);
            this.buttonAccept.Text = rm.GetString("String053", CultureClass.culture);
            this.buttonReset.Text = rm.GetString("String054", CultureClass.culture);

            this.label3.Text = rm.GetString("String197", CultureClass.culture);
            this.buttonSave.Text = rm.GetString("String116", CultureClass.culture);
            this.buttonOldColor.Text = rm.GetString("String231", CultureClass.culture);

            this.buttonOK.Text = rm.GetString("String053", CultureClass.culture);
            this.buttonCancel.Text = rm.GetString("String054", CultureClass.culture);
        }

        #region パネル使用所privateメソッド
        /*
         * これ以降　パネル使用所
        */

        private void InitializeDataGrid(List<string> nameList, List<int> usedList, List<Color> colorList)
        {
            // All rows are added in one batch first, so that Rows[i] exists for each index written
            // in the loop.
            displayStatusDataGridView.Rows.Add(nameList.Count);
            for (int i = 0; i < nameList.Count; i++)
            {
                displayStatusDataGridView.Rows[i].Cells[0].Value = usedList[i];
                displayStatusDataGridView.Rows[i].Cells[1].Value = nameList[i];
                
                // Column 3 is the button column, and this text is its caption.
                displayStatusDataGridView.Rows[i].Cells[3].Value = rm.GetString("String102", CultureClass.culture);
                // The color column carries no value. The part's color is shown as the cell's
                // background.
                displayStatusDataGridView.Rows[i].Cells[2].Style.BackColor = colorList[i];
                partDataList.Add(new PartInformation { partName = nameList[i], partColor = colorList[i], isUsed = usedList[i] });
            }
        }
        /// <summary>
        /// Builds rows from an already filled partDataList. It writes from row 0 upward, so it
        /// expects the grid to start empty.
        /// </summary>
        public void createDataGrid()
        {
            displayStatusDataGridView.Rows.Add(partDataList.Count);
            for (int i = 0; i < partDataList.Count; i++)
            {
                // Convert.ToBoolean turns isUsed 1 into true and 0 into false. createLists later
                // turns either a bool or the column's "1"/"0" strings back into 1 or 0.
                displayStatusDataGridView.Rows[i].Cells[0].Value = Convert.ToBoolean(partDataList[i].isUsed);
                displayStatusDataGridView.Rows[i].Cells[1].Value = partDataList[i].partName;
                
                displayStatusDataGridView.Rows[i].Cells[3].Value = rm.GetString("String102", CultureClass.culture);
                displayStatusDataGridView.Rows[i].Cells[2].Style.BackColor = partDataList[i].partColor;
            }
        }

        /// <summary>
        /// Writes all four cells of one existing row. The row at index must already be in the grid.
        /// </summary>
        private void setDataToDataGrid(int index, int isUsed, String partName, Color partColor)
        {
            displayStatusDataGridView.Rows[index].Cells[0].Value = Convert.ToBoolean(isUsed);
            displayStatusDataGridView.Rows[index].Cells[1].Value = partName;
            displayStatusDataGridView.Rows[index].Cells[2].Style.BackColor = partColor;
            // With FullRowSelect on, a selected row would otherwise hide the color swatch under
            // the selection highlight.
            displayStatusDataGridView.Rows[index].Cells[2].Style.SelectionBackColor = partColor;

            displayStatusDataGridView.Rows[index].Cells[3].Value = rm.GetString("String102", CultureClass.culture);
        }


        /// <summary>
        /// これ以前　パネル使用所
        /// </summary>

        #endregion

        #region 各セレクトボタンのメソッド


        /// <summary>
        /// キャンセル
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes without setting DialogResult, so a modal caller sees Cancel. Nothing is
            // written to the file on this path.
            this.Close();
        }
        /// <summary>
        /// OK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The file is written before either confirmation below. Choosing Cancel in a prompt
            // keeps the form open but does not undo the write.
            buttonSave_Click(sender, e);
            createLists();
            List<String> attentionList = new List<String>();
            string attentionMessage = rm.GetString("String096",CultureClass.culture)+"　";
            // The first prompt lists parts that already have data (hasData) but are now unchecked.
            // Their names are joined with full-width spaces between two resource strings.
            if (checkAlert(ref attentionList))
            {
                foreach (String attention in attentionList)
                {
                    attentionMessage += attention;
                    attentionMessage += "　";
                }
                attentionMessage += rm.GetString("String135",CultureClass.culture);
                if (MessageBox.Show(attentionMessage, rm.GetString("String014",CultureClass.culture), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    return;
                }
            }
            {
                // The second prompt lists checked parts whose color is black.
                bool isUsingColor = false;
                attentionMessage.Remove(0);
                attentionMessage = rm.GetString("String096", CultureClass.culture) + "　";
                foreach (PartInformation partData in partDataList)
                {
                    if (partData.isUsed == 1)
                    {
                        // Colors are compared by ARGB because Color equality also compares names,
                        // and Color.FromArgb(0,0,0) is not == Color.Black. For example, the preset
                        // row "出窓,0,0,0,0" is black but is only listed if the user checks it.
                        if (partData.partColor.ToArgb() == Color.Black.ToArgb())
                        {
                            attentionMessage += partData.partName;
                            attentionMessage += "　";
                            isUsingColor = true;
                        }
                    }
                }
                if (isUsingColor)
                {
                    attentionMessage += rm.GetString("String136", CultureClass.culture);
                    if (MessageBox.Show(attentionMessage, rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                // Reached only when both prompts were passed or never shown. The caller then gets
                // OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// ddataGridViewのセルクリック操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void displayStatusDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the header row.
            if (e.RowIndex < 0)
            {
                return;
            }
            // CurrentCellAddress holds the column in X and the row in Y. Columns 0 to 2 are
            // ignored, so only the button column at index 3 opens a row for editing.
            Point p = displayStatusDataGridView.CurrentCellAddress;
            if (p.X < 3)
            { return; }

            textBoxPartName.Text = displayStatusDataGridView.Rows[p.Y].Cells[1].Value.ToString();
            textBoxColor.BackColor = displayStatusDataGridView.Rows[p.Y].Cells[2].Style.BackColor; 
            // Remembers the row for buttonAccept_Click and switches the panel to edit mode.
            modifyRowNo = p.Y;
            isAddPart = 0;
            enablePanel(true);
        }
        /// <summary>
        /// 部位追加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAddPart_Click(object sender, EventArgs e)
        {
            // Switches to add mode with an empty panel. The add button stays disabled until Accept
            // succeeds or Reset is pressed.
            isAddPart = 1;
            modifyRowNo = -1;
            resetModifyArea();
            enablePanel(true);
            buttonAddPart.Enabled = false;
        }

        /// <summary>
        /// 決定ボタン　追加か修正を行う
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAccept_Click(object sender, EventArgs e)
        {
            writeLogList.Add("buttonAccept_Click start");
            bool isWrong = false;
            bool isWrongColor = false;
            //エラートラップ処理   
            if (textBoxPartName.Text.Length == 0)
            {
                isWrong = true; 
            }
            //ダメな文字の検出
            if (textBoxPartName.Text.Contains(","))
            { 
                isWrong = true; 
            }
            // SystemColors.Control is the marker that resetModifyArea sets, so a swatch still
            // showing it means no color has been picked yet.
            if (textBoxColor.BackColor == System.Drawing.SystemColors.Control)
            {
                isWrongColor = true;
            }
            
            if (isWrong || isWrongColor)
            {
                string comment;
                // isWrong covers both an empty name and a name with a comma. The message for that
                // case alone asks for a name without a comma.
                if (isWrong && isWrongColor)
                {
                    comment = "名前と色を決めてください";
                }
                else if (isWrong)
                {
                    comment = "「,」が無い名前を入力してください";
                }
                else
                {
                    comment = "色を決めてください";
                }
                MessageBox.Show(comment);
                return;
            }//エラートラップ終わり

            if (isAddPart == 1)
            {
                // Add mode also needs a color picked through the dialog. Without one, it returns
                // with no message and the panel stays open.
                if(isSelectColor == 0 )
                { 
                    return;
                }
                int newIndex = displayStatusDataGridView.Rows.Count;

                PartInformation addedData = new PartInformation();
                addedData.partName = textBoxPartName.Text;
                addedData.partColor = textBoxColor.BackColor;
                addedData.isUsed = 1;
                addedData.hasData = false;
                addedData.newCreated = true;
                // The new part is appended to partDataList and to the grid together, so both gain
                // the same last index. newCreated marks it as added in this dialog, and hasData
                // starts false.
                partDataList.Add(addedData);

                displayStatusDataGridView.Rows.Add();
                setDataToDataGrid(displayStatusDataGridView.Rows.Count -1, 1, textBoxPartName.Text, textBoxColor.BackColor);
            }
            else
            {
                // Edit mode with no row selected does nothing.
                if (modifyRowNo == -1)
                { 
                    return; 
                }
                displayStatusDataGridView.Rows[modifyRowNo].Cells[1].Value = textBoxPartName.Text;
                displayStatusDataGridView.Rows[modifyRowNo].Cells[2].Style.BackColor = textBoxColor.BackColor;
                displayStatusDataGridView.Rows[modifyRowNo].Cells[2].Style.SelectionBackColor = textBoxColor.BackColor;
                
                // Updates the entry at the same index as the grid row and flags it with
                // dataModified.
                partDataList[modifyRowNo].partName = textBoxPartName.Text;
                partDataList[modifyRowNo].partColor = textBoxColor.BackColor;
                partDataList[modifyRowNo].dataModified = true;
            }
            // Shared tail for both modes: clears and disables the panel, re-enables Add, forgets
            // the edited row and marks the list as needing a save.
            resetModifyArea();
            enablePanel(false);
            buttonAddPart.Enabled = true;
            modifyRowNo = -1;
            isPartListNeedSave = true;
            writeLogList.Add("buttonAccept_Click done");
        }

        /// <summary>
        /// 取り消しボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            writeLogList.Add("buttonReset_Click start");
            resetModifyArea();
            enablePanel(false);
            buttonAddPart.Enabled = true;
            // Clearing this flag means a later add must pick a color through the dialog again.
            isSelectColor = 0;
            modifyRowNo = -1;
            writeLogList.Add("buttonReset_Click done");
        }
        /// <summary>
        /// Restores the empty state. The Control background is the "no color" marker that
        /// buttonAccept_Click checks.
        /// </summary>
        private void resetModifyArea()
        {
            textBoxPartName.Clear();
            textBoxColor.BackColor = System.Drawing.SystemColors.Control;
        }

        /// <summary>
        /// 色変更ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonModifyColor_Click(object sender, EventArgs e)
        {
            // Only an OK result changes the swatch and sets isSelectColor. Cancelling the dialog
            // leaves both as they were.
            if (colorDialogPart.ShowDialog() == DialogResult.OK)
            {
                textBoxColor.BackColor = colorDialogPart.Color;
                isSelectColor = 1;
            }
        }
        ///////////////////色

        #endregion

        //記録
        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // createLists runs first so the file gets the current checkbox states and names.
                createLists();
                // The file name comes from a resource string and is placed next to the executable.
                string filePath = Application.StartupPath + "\\" + rm.GetString("String115", CultureClass.culture);
                KSXFileClass.writeInitialPart(filePath, partNameList, partColorList, partUsedList);

                // Reached only if the write does not throw. Exception types not caught below pass
                // up to the caller, including buttonOK_Click.
                isPartListNeedSave = false;
            }
            catch (FileNotFoundException exc)
            {
                writeLogList.Add("saveInitialPartButton_Click No Default part file" + exc.Message);
            }
            catch (IOException exc)
            {
                MessageBox.Show(rm.GetString("String091", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                writeLogList.Add("Error in saveInitialPartButton_Click " + exc.Message);
            }
            catch (UnauthorizedAccessException exc)
            {
                MessageBox.Show(rm.GetString("String092", CultureClass.culture), rm.GetString("String014",CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                writeLogList.Add("Error in saveInitialPartButton_Click " + exc.Message);
            }

            catch (IndexOutOfRangeException exc)
            {
                MessageBox.Show(rm.GetString("String094", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                writeLogList.Add("Error in saveInitialPartButton_Click " + exc.Message);
                writeLogList.Add(exc.StackTrace);
            }
        }

        #region 部位DATA作成操作

        private void createLists()
        {
            for (int i = 0; i < displayStatusDataGridView.Rows.Count; i++)
            {
                // Copies the checkbox column back into partDataList by row index, so the grid rows
                // and partDataList must stay the same length and order.
                partDataList[i].isUsed = Convert.ToInt32(displayStatusDataGridView.Rows[i].Cells[0].Value);
            }

            // The flat lists are rebuilt from scratch on each call, so after it returns they match
            // partDataList in length and order.
            partNameList.Clear();
            partUsedList.Clear();
            partColorList.Clear();
            foreach (PartInformation partData in partDataList)
            {
                partNameList.Add(partData.partName);
                partColorList.Add(partData.partColor);
                partUsedList.Add(partData.isUsed);
            }
        }




        /// <summary>
        /// Appends the names of parts that have data (hasData) but are unchecked (isUsed 0) to
        /// attentionList, and returns true if any were found. An empty partDataList gives false and
        /// an unchanged list.
        /// </summary>
        private bool checkAlert(ref List<String> attentionList)
        {//trueならあぶないよ
            bool isWrong = false;
            for (int p = 0; p < partDataList.Count; p++)
            {
                if (partDataList[p].hasData)
                {
                    if (partDataList[p].isUsed == 0)
                    {
                        isWrong = true;
                        attentionList.Add(partDataList[p].partName);
                    }
                }
            }
            return isWrong;
        }

        #endregion

        /// <summary>
        /// Panel2 holds the name box, color swatch and accept/reset buttons. label4 is toggled with
        /// it.
        /// </summary>
        private void enablePanel(bool sw)
        {
            panel2.Enabled = sw;
            label4.Enabled = sw;
        }

        private void displayStatusDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        }


        #region バージョン切り替えメソッド


        /// <summary>
        /// ver5.2の色の組み合わせを取る
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOldColor_Click(object sender, EventArgs e)
        {
            // Fixed preset of 40 rows in name,R,G,B,used form. The trailing newline makes Split
            // return an empty last element, which the length check skips.
            var textValue = "外壁,128,128,0,0\n外壁１F,128,128,0,1\n外壁２F,128,128,0,1\n外壁ひび割れ,255,165,0,1\n目地コーキング,255,165,0,1\n窓まわりコーキング,255,165,0,1\n屋根,165,42,42,1\n唐草,165,42,42,0\n破風板,165,42,42,1\n軒裏（軒天）,128,128,0,1\n玄関上げ裏,128,128,0,0\n戸袋,128,255,255,0\n雨戸,128,255,255,0\n霧よけ（庇）,165,42,42,0\n面格子,128,255,255,0\n窓枠,128,255,255,0\n濡れ縁,128,255,255,0\n玄関ドア,128,255,255,0\n雨樋（縦）,255,128,255,0\n雨樋（横）,255,128,255,0\n換気フード,128,255,255,0\n幕板（化粧胴差）,128,128,0,1\nベランダ,0,255,128,0\nベランダ内壁,0,255,128,0\nベランダ防水床,0,255,128,0\nベランダ笠木,0,255,128,0\nベランダ手すり,0,255,128,0\n門扉,128,0,255,0\n基礎,128,128,0,0\nポスト,128,0,255,0\n外灯,128,0,255,0\n鼻隠し,165,42,42,0\n出窓,0,0,0,0\n水切り,128,128,0,1\n外構（塀）,128,0,255,0\n屋上防水,0,255,128,0\n屋上防水（笠木）,0,255,128,0\n鉄骨階段,128,0,255,0\n外廊下床,128,0,255,0\n外階段　手すり,128,0,255,0\n";
            var values = textValue.Split('\n');
            // Copies of the flat lists, taken before they are cleared, so Cancel can restore them.
            List<string> baknameList = new List<string>(partNameList);
            List<Color> bakcolorList = new List<Color>(partColorList);
            List<int> bakusedList = new List<int>(partUsedList);
            partNameList.Clear();//file no koteiwo ireru
            partColorList.Clear();
            partUsedList.Clear();
            for (var i = 0; i < values.Length; i++)
            {
                var v = values[i].Split(',');
                // Rows with fewer than four fields are skipped, and a row with exactly four fields
                // defaults to used 1. For example, "外壁,128,128,0,0" gives the name 外壁,
                // Color(128,128,0) and used 0.
                if (v.Length >= 4)
                {
                    partNameList.Add(v[0]); //日本語を入れる
                    partColorList.Add(System.Drawing.Color.FromArgb(int.Parse(v[1]), int.Parse(v[2]), int.Parse(v[3])));
                    if (v.Length == 5)
                    {
                        partUsedList.Add(int.Parse(v[4]));
                    }
                    else
                    {
                        partUsedList.Add(1);
                    }
                }
            }
            // If the preset's 40 rows do not match the current number of parts, the user must
            // confirm replacing the whole list.
            if (partDataList.Count != partNameList.Count)//もし整合しなかったら
            {
                if (MessageBox.Show(rm.GetString("String198", CultureClass.culture), rm.GetString("String197", CultureClass.culture), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    // Cancel puts back new copies of the backups and leaves partDataList and the
                    // grid untouched.
                    partNameList.Clear();
                    partNameList = new List<string>(baknameList);
                    partColorList.Clear();
                    partColorList = new List<Color>(bakcolorList);
                    partUsedList.Clear();
                    partUsedList = new List<int>(bakusedList);

                    return;
                }
                else
                {
                    //旧方式を適用する
                    partDataList.Clear();
                    // Confirming discards all current parts and rows and rebuilds both from the
                    // preset, one PartInformation per row, each flagged dataModified.
                    displayStatusDataGridView.Rows.Clear();
                    displayStatusDataGridView.Rows.Add(partNameList.Count);
                    for (int i = 0; i < partNameList.Count; i++)
                    {
                        PartInformation addedPartData = new PartInformation();
                        addedPartData.partName = partNameList[i];
                        addedPartData.partColor = partColorList[i];
                        addedPartData.isUsed = partUsedList[i];
                        addedPartData.dataModified = true; ;
                        partDataList.Add(addedPartData);

                        setDataToDataGrid(i, partUsedList[i], partNameList[i], partColorList[i]);
                    }
                }
            }
            else//整合したら
            {
                // When the counts match, the existing PartInformation objects are kept and
                // overwritten by index. Fields not set here, such as hasData and newCreated, keep
                // their values.
                for (int i = 0; i < partNameList.Count; i++)
                {
                    partDataList[i].partName = partNameList[i];
                    partDataList[i].partColor = partColorList[i];
                    partDataList[i].isUsed = partUsedList[i];
                    partDataList[i].dataModified = true; ;
                    setDataToDataGrid(i, partUsedList[i], partNameList[i], partColorList[i]);
                }
            }
        }

        /// <summary>
        /// リセット
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonResetColors_Click(object sender, EventArgs e)
        {
            // Second fixed preset, also 40 rows in name,R,G,B,used form. It is parsed and applied
            // in exactly the same way as the one in buttonOldColor_Click.
            var textValue = "外壁,178,73,53,0\n" +
                "外壁１F,149,38,45,1\n" +
                "外壁２F,126,31,50,1\n" +
                "外壁ひび割れ,100,29,73,1\n" +
                "目地コーキング,77,29,99,1\n" +
                "窓まわりコーキング,101,33,98,1\n" +
                "屋根,165,56,143,1\n" +
                "唐草,32,104,178,0\n" +
                "破風板,53,125,144,1\n" +
                "軒裏（軒天）,19,69,110,1\n" +
                "玄関上げ裏,9,48,92,0\n" +
                "戸袋,178,155,203,0\n" +
                "雨戸,162,85,161,0\n" +
                "霧よけ（庇）,58,154,220,0\n" +
                "面格子,141,216,249,0\n" +
                "窓枠,166,181,212,0\n" +
                "濡れ縁,170,198,211,0\n" +
                "玄関ドア,143,188,193,0\n" +
                "雨樋（縦）,89,188,194,0\n" +
                "雨樋（横）,99,174,161,0\n" +
                "換気フード,154,214,193,0\n" +
                "幕板（化粧胴差）,195,226,193,1\n" +
                "ベランダ,208,229,155,0\n" +
                "ベランダ内壁,178,213,94,0\n" +
                "ベランダ防水床,109,148,69,0\n" +
                "ベランダ笠木,63,132,86,0\n" +
                "ベランダ手すり,46,101,77,0\n" +
                "門扉,255,248,154,0\n" +
                "基礎,254,243,49,0\n" +
                "ポスト,251,214,50,0\n" +
                "外灯,245,176,52,0\n" +
                "鼻隠し,249,208,150,0\n" +
                "出窓,244,181,155,0\n" +
                "水切り,239,143,131,1\n" +
                "外構（塀）,235,102,142,0\n" +
                "屋上防水,187,55,106,0\n" +
                "屋上防水（笠木）,233,72,139,0\n" +
                "鉄骨階段,234,65,83,0\n" +
                "外廊下床,234,62,51,0\n" +
                "外階段　手すり,235,85,71,0\n";
            var values = textValue.Split('\n');
            
            
            // Backups taken before the flat lists are cleared, so Cancel on a count mismatch can
            // restore them.
            List<string> baknameList = new List<string>(partNameList);
            List<Color> bakcolorList = new List<Color>(partColorList);
            List<int> bakusedList = new List<int>(partUsedList);

            partNameList.Clear();//file no koteiwo ireru
            partColorList.Clear();
            partUsedList.Clear();
            for (var i = 0; i < values.Length; i++)
            {
                var v = values[i].Split(',');
                if (v.Length >= 4)
                {
                    partNameList.Add(v[0]); //日本語を入れる
                    partColorList.Add(System.Drawing.Color.FromArgb(int.Parse(v[1]),int.Parse(v[2]),int.Parse(v[3])));
                    if (v.Length == 5)
                    {
                        partUsedList.Add(int.Parse(v[4]));
                    }
                    else
                    {
                        partUsedList.Add(1);
                    }
                }
            }
             
            // A mismatch between the current part count and the preset's 40 rows asks before the
            // list is replaced.
            if (partDataList.Count != partNameList.Count)//もし整合しなかったら
            {
                if (MessageBox.Show(rm.GetString("String198", CultureClass.culture), rm.GetString("String197", CultureClass.culture), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    partNameList.Clear();
                    partNameList = new List<string>(baknameList);
                    partColorList.Clear();
                    partColorList = new List<Color>(bakcolorList);
                    partUsedList.Clear();
                    partUsedList = new List<int>(bakusedList);

                    return;
                }
                else
                {
                    // Confirming replaces every part and row with the preset. The grid is cleared
                    // and re-added so that Rows[i] exists for setDataToDataGrid.
                    partDataList.Clear();
                    displayStatusDataGridView.Rows.Clear();
                    displayStatusDataGridView.Rows.Add(partNameList.Count);
                    for (int i = 0; i < partNameList.Count; i++)
                    {
                        PartInformation addedPartData = new PartInformation();
                        addedPartData.partName = partNameList[i];
                        addedPartData.partColor = partColorList[i];
                        addedPartData.isUsed = partUsedList[i];
                        addedPartData.dataModified = true; ;
                        partDataList.Add(addedPartData);

                        setDataToDataGrid(i, partUsedList[i], partNameList[i], partColorList[i]);
                    }
                }
            }
            else//整合したら
            {
                // When the counts match, each existing part is updated in place by index, and
                // fields this loop does not assign are kept.
                for (int i = 0; i < partNameList.Count; i++)
                {
                    partDataList[i].partName = partNameList[i];
                    partDataList[i].partColor = partColorList[i];
                    partDataList[i].isUsed = partUsedList[i];
                    partDataList[i].dataModified = true; ;
                    setDataToDataGrid(i, partUsedList[i], partNameList[i], partColorList[i]);
                }
            }

        }
        
        #endregion

        #region Windows フォーム デザイナーで生成されたコード

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds four grid columns in a fixed order: checkbox (index 0, TrueValue "1", FalseValue
        /// "0"), read-only name (1), read-only color swatch (2) and the edit button (3). The
        /// handlers index cells by these positions. panel2 and label4 start disabled, and
        /// buttonSave is hidden but is still called from buttonOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.displayStatusDataGridView = new System.Windows.Forms.DataGridView();
            this.SelectPart = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.PartName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnModify = new System.Windows.Forms.DataGridViewButtonColumn();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonModifyColor = new System.Windows.Forms.Button();
            this.textBoxColor = new System.Windows.Forms.TextBox();
            this.textBoxPartName = new System.Windows.Forms.TextBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonAddPart = new System.Windows.Forms.Button();
            this.colorDialogPart = new System.Windows.Forms.ColorDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonOldColor = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonResetColors = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.displayStatusDataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // displayStatusDataGridView
            // 
            this.displayStatusDataGridView.AllowUserToAddRows = false;
            this.displayStatusDataGridView.AllowUserToDeleteRows = false;
            this.displayStatusDataGridView.AllowUserToResizeColumns = false;
            this.displayStatusDataGridView.AllowUserToResizeRows = false;
            this.displayStatusDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.displayStatusDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SelectPart,
            this.PartName,
            this.PartColor,
            this.ColumnModify});
            this.displayStatusDataGridView.Location = new System.Drawing.Point(12, 43);
            this.displayStatusDataGridView.Name = "displayStatusDataGridView";
            this.displayStatusDataGridView.RowHeadersVisible = false;
            this.displayStatusDataGridView.RowTemplate.Height = 21;
            this.displayStatusDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.displayStatusDataGridView.Size = new System.Drawing.Size(356, 259);
            this.displayStatusDataGridView.TabIndex = 0;
            this.displayStatusDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.displayStatusDataGridView_CellClick);
            this.displayStatusDataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.displayStatusDataGridView_CellDoubleClick);
            // 
            // SelectPart
            // 
            this.SelectPart.FalseValue = "0";
            this.SelectPart.HeaderText = "計測";
            this.SelectPart.Name = "SelectPart";
            this.SelectPart.TrueValue = "1";
            this.SelectPart.Width = 25;
            // 
            // PartName
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.PartName.DefaultCellStyle = dataGridViewCellStyle1;
            this.PartName.HeaderText = "部位名";
            this.PartName.Name = "PartName";
            this.PartName.ReadOnly = true;
            this.PartName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PartName.Width = 185;
            // 
            // PartColor
            // 
            this.PartColor.HeaderText = "色";
            this.PartColor.Name = "PartColor";
            this.PartColor.ReadOnly = true;
            this.PartColor.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PartColor.Width = 25;
            // 
            // ColumnModify
            // 
            this.ColumnModify.HeaderText = "変更";
            this.ColumnModify.Name = "ColumnModify";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(553, 277);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 25);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(649, 277);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelTitle.Location = new System.Drawing.Point(5, 20);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(216, 13);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "表示する部位にチェックを入れてください。";
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(241, 79);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 25);
            this.buttonReset.TabIndex = 6;
            this.buttonReset.Text = "取り消し";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonAccept
            // 
            this.buttonAccept.Location = new System.Drawing.Point(146, 79);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(75, 25);
            this.buttonAccept.TabIndex = 5;
            this.buttonAccept.Text = "決定";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(204, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(22, 15);
            this.label2.TabIndex = 4;
            this.label2.Text = "色";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(14, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 15);
            this.label1.TabIndex = 3;
            this.label1.Text = "部位名";
            // 
            // buttonModifyColor
            // 
            this.buttonModifyColor.Location = new System.Drawing.Point(241, 40);
            this.buttonModifyColor.Name = "buttonModifyColor";
            this.buttonModifyColor.Size = new System.Drawing.Size(75, 25);
            this.buttonModifyColor.TabIndex = 2;
            this.buttonModifyColor.Text = "色変更";
            this.buttonModifyColor.UseVisualStyleBackColor = true;
            this.buttonModifyColor.Click += new System.EventHandler(this.buttonModifyColor_Click);
            // 
            // textBoxColor
            // 
            this.textBoxColor.Location = new System.Drawing.Point(195, 42);
            this.textBoxColor.Name = "textBoxColor";
            this.textBoxColor.ReadOnly = true;
            this.textBoxColor.Size = new System.Drawing.Size(40, 20);
            this.textBoxColor.TabIndex = 1;
            this.textBoxColor.TabStop = false;
            // 
            // textBoxPartName
            // 
            this.textBoxPartName.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textBoxPartName.Location = new System.Drawing.Point(16, 42);
            this.textBoxPartName.Name = "textBoxPartName";
            this.textBoxPartName.Size = new System.Drawing.Size(155, 22);
            this.textBoxPartName.TabIndex = 0;
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(269, 13);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(44, 25);
            this.buttonSave.TabIndex = 6;
            this.buttonSave.Text = "保存";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Visible = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonAddPart
            // 
            this.buttonAddPart.Location = new System.Drawing.Point(295, 14);
            this.buttonAddPart.Name = "buttonAddPart";
            this.buttonAddPart.Size = new System.Drawing.Size(71, 25);
            this.buttonAddPart.TabIndex = 6;
            this.buttonAddPart.Text = "部位追加";
            this.buttonAddPart.UseVisualStyleBackColor = true;
            this.buttonAddPart.Click += new System.EventHandler(this.buttonAddPart_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.buttonResetColors);
            this.panel1.Controls.Add(this.buttonOldColor);
            this.panel1.Controls.Add(this.buttonSave);
            this.panel1.Location = new System.Drawing.Point(407, 202);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(322, 53);
            this.panel1.TabIndex = 7;
            // 
            // buttonOldColor
            // 
            this.buttonOldColor.Location = new System.Drawing.Point(117, 13);
            this.buttonOldColor.Name = "buttonOldColor";
            this.buttonOldColor.Size = new System.Drawing.Size(195, 25);
            this.buttonOldColor.TabIndex = 11;
            this.buttonOldColor.Text = "ver5.2の色の組み合わせデータ";
            this.buttonOldColor.UseVisualStyleBackColor = true;
            this.buttonOldColor.Click += new System.EventHandler(this.buttonOldColor_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(409, 182);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 15);
            this.label3.TabIndex = 8;
            this.label3.Text = "label3";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.textBoxPartName);
            this.panel2.Controls.Add(this.buttonReset);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.textBoxColor);
            this.panel2.Controls.Add(this.buttonAccept);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.buttonModifyColor);
            this.panel2.Enabled = false;
            this.panel2.Location = new System.Drawing.Point(407, 43);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(322, 126);
            this.panel2.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Enabled = false;
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new System.Drawing.Point(409, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 15);
            this.label4.TabIndex = 10;
            this.label4.Text = "label4";
            // 
            // buttonResetColors
            // 
            this.buttonResetColors.Location = new System.Drawing.Point(9, 13);
            this.buttonResetColors.Name = "buttonResetColors";
            this.buttonResetColors.Size = new System.Drawing.Size(102, 25);
            this.buttonResetColors.TabIndex = 12;
            this.buttonResetColors.Text = "リセット";
            this.buttonResetColors.UseVisualStyleBackColor = true;
            this.buttonResetColors.Click += new System.EventHandler(this.buttonResetColors_Click);
            // 
            // DisplaySettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 317);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonAddPart);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.displayStatusDataGridView);
            this.Name = "DisplaySettingsForm";
            this.Text = "DisplaySettingsForm";
            ((System.ComponentModel.ISupportInitialize)(this.displayStatusDataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView displayStatusDataGridView;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonModifyColor;
        private System.Windows.Forms.TextBox textBoxColor;
        private System.Windows.Forms.TextBox textBoxPartName;
        private System.Windows.Forms.Button buttonAccept;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonAddPart;
        private System.Windows.Forms.ColorDialog colorDialogPart;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DataGridViewCheckBoxColumn SelectPart;
        private System.Windows.Forms.DataGridViewTextBoxColumn PartName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PartColor;
        private System.Windows.Forms.DataGridViewButtonColumn ColumnModify;
        private System.Windows.Forms.Button buttonOldColor;
        private System.Windows.Forms.Button buttonResetColors;

        #endregion

    }
}
