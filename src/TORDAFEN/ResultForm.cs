/*
 * Shows a measured area or length in a small dialog and lets the user tie it to a building part, a
 * name and a display colour, and optionally describe a removed area. Callers build the form with
 * one of the constructors, may fill partDataList and call createAreaComboBox, then show it modally
 * and read the public fields once DialogResult is OK. The part combo boxes list only parts whose
 * isUsed is 1, and each item's value is that part's index in partDataList, so combo positions and
 * list indices are converted in both directions. The Load handler sets the first colour and the
 * removed-area layout, and addDataButton_Click checks the input and copies the results out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;


namespace TORDAFEN
{
    /// <summary>
    /// Display text and integer value for one combo box item. setComboboxData binds lists of these
    /// with DisplayMember "name" and ValueMember "value", and the value is the part's index in
    /// partDataList.
    /// </summary>
    internal class NameValuePair
    {
        //*************************************************************************
        //  Method      :NameValuePair()
        //  Function    :コンボボックスの表示名とデータを保持します。
        //  Argument    :string:pName : 表示名
        //               int:pValue   : データ
        //  Retrun      :N/A
        //  Create      :2012.4.24
        //*************************************************************************
        public NameValuePair(string pName, int pValue)
        {
            this.name = pName;
            this.value = pValue;
        }
        /// <summary>
        /// The lower-case property names are matched by the strings "name" and "value" given to
        /// DisplayMember and ValueMember. Renaming them breaks the combo box binding without a
        /// compile error.
        /// </summary>
        public string name { get; set; }
        public int value { get; set; }

    }
    /// <summary>
    /// Result dialog. It reports its outcome through DialogResult and public fields (areaName,
    /// areaColor, selectedPartIndex, removedAreaName, removedLengthOrArea, partDataList,
    /// isPartListNeedSave, writeLogList), which are meant to be read after it closes.
    /// </summary>
    public class ResultForm : Form
    {
        private IContainer components = null;
        private Label titleLabel;
        private Label resultLabel;
        private ComboBox partNameComboBox;
        private Button addDataButton;
        private Button cancelButton;
        private Button addPartButton;
        private TextBox areaNameTextBox;
        private Label label4;
        private TextBox areaColorTextBox;
        private Button colorChangeButton;
        private ColorDialog colorDialog1;
        private Label unitLabel;
        private Label labelWarning;
        private Panel panelRemovedArea;
        private CheckBox checkShowRemovedArea;
        private Label label5;
        private TextBox removedAreaNameTextBox;
        private Label label6;
        private ComboBox removedAreaComboBox;
        private GroupBox groupBox1;
        private Label label1;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private Label label3;

        // 図面書込コマンド
        private enum Function
        {
            /// <summary>
            /// The members take the default values 0 upward in this order, so CalculateArea is 6.
            /// adjustCulture compares the caller's functionInt to that value, and reordering the
            /// members changes which value means area.
            /// </summary>
            SelectObjectProy,       //!< Object(Proy)を選択
            SelectObject,           //!< Objectを選択
            SelectArea,             //!< 面積を選択
            SelectAreaRem,          //!< 面積|除去(Line)
            SelectAreaRem_Region,   //!< 面積|除去(Region)
            SelectLine,             //!< Lineを選択
            CalculateArea,          //!< 面積を算出
            CalculateDistance       //!< 距離を算出
        }

        // 表示色が設定済みか
        private bool qAreaColorSet = false;
        // 部位リストの保存が必要か
        public bool isPartListNeedSave = false;
        // 除去エリアを表示するか
        public bool showRemovedArea = false;
        // 除去エリアのデータ種別（0:長さ 1:面積）
        public int removedLengthOrArea = 0;

        // 表示用リソースマネージャ
        private ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(StandardForm).Assembly);
        //表示色リスト
        public List<Color> colorList = new List<Color>();
        /// <summary>
        /// Raw measured value. It is kept as a double here, and resultLabel only shows a formatted
        /// copy.
        /// </summary>
        public double measuredValue { get; set; }
        //選択された建築部位
        public int selectedPartIndex { get; set; }
        //除去エリアの建物部位
        public int removedAreaPartIndex { get; set; }
        /// <summary>
        /// Name of the part picked in removedAreaComboBox, looked up from partDataList at
        /// removedAreaPartIndex.
        /// </summary>
        public string removedAreaPartString { get; set; }
        /// <summary>
        /// Copied from areaNameTextBox only when the user registers; until then it stays empty.
        /// </summary>
        public string areaName = "";	                   //区画名を設定
        public Color areaColor = Color.Black;                //区画の表示色
        public List<string> newPartList = new List<string>();         //新規に登録したい部位名リスト
        public List<Color> newColorList = new List<Color>();          //新規に登録したい色
        /// <summary>
        /// Holds every part, used or not. Combo items point into this list by index, so its order
        /// must not change while the combo boxes are bound to it.
        /// </summary>
        public List<PartInformation> partDataList = new List<PartInformation>();        //テーブルの情報
        /// <summary>
        /// Names of clicked buttons, in order. addPartButton_Click also appends the entries
        /// collected by the settings dialog.
        /// </summary>
        public List<string> writeLogList = new List<string>();                  //ログ用
        public string removedAreaName = "";   //除去エリアの名前

        /// <summary>
        /// Standard designer disposal. It releases the component container when it exists, then
        /// lets Form dispose the child controls.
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
        /// Creates and places every control, with layout suspended until the end. The button,
        /// warning and form-size values set here are later overwritten by
        /// checkShowRemovedArea_CheckedChanged, which the Load handler always runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleLabel = new Label();
            this.resultLabel = new Label();
            this.partNameComboBox = new ComboBox();
            this.addDataButton = new Button();
            this.cancelButton = new Button();
            this.addPartButton = new Button();
            this.areaNameTextBox = new TextBox();
            this.label4 = new Label();
            this.areaColorTextBox = new TextBox();
            this.colorChangeButton = new Button();
            this.colorDialog1 = new ColorDialog();
            this.unitLabel = new Label();
            this.labelWarning = new Label();
            this.panelRemovedArea = new Panel();
            this.label5 = new Label();
            this.removedAreaNameTextBox = new TextBox();
            this.label6 = new Label();
            this.removedAreaComboBox = new ComboBox();
            this.groupBox1 = new GroupBox();
            this.label1 = new Label();
            this.radioButton2 = new RadioButton();
            this.radioButton1 = new RadioButton();
            this.checkShowRemovedArea = new CheckBox();
            this.label3 = new Label();
            this.panelRemovedArea.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.titleLabel.Location = new Point(69, 24);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new Size(40, 16);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "面積";
            // 
            // resultLabel
            // 
            this.resultLabel.AutoSize = true;
            this.resultLabel.Font = new Font("MS UI Gothic", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
            this.resultLabel.Location = new Point(148, 22);
            this.resultLabel.Name = "resultLabel";
            this.resultLabel.Size = new Size(109, 19);
            this.resultLabel.TabIndex = 1;
            this.resultLabel.Text = "resultLabel";
            // 
            // partNameComboBox
            // 
            this.partNameComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.partNameComboBox.Font = new Font("MS UI Gothic", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.partNameComboBox.FormattingEnabled = true;
            this.partNameComboBox.Location = new Point(152, 62);
            this.partNameComboBox.Name = "partNameComboBox";
            this.partNameComboBox.Size = new Size(121, 23);
            this.partNameComboBox.TabIndex = 4;
            this.partNameComboBox.SelectedIndexChanged += new EventHandler(this.partNameComboBox_SelectedIndexChanged);
            // 
            // addDataButton
            // 
            this.addDataButton.Location = new Point(189, 320);
            this.addDataButton.Name = "addDataButton";
            this.addDataButton.Size = new Size(75, 25);
            this.addDataButton.TabIndex = 2;
            this.addDataButton.Text = "登録";
            this.addDataButton.UseVisualStyleBackColor = true;
            this.addDataButton.Click += new EventHandler(this.addDataButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new Point(292, 320);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // addPartButton
            // 
            this.addPartButton.Location = new Point(292, 62);
            this.addPartButton.Name = "addPartButton";
            this.addPartButton.Size = new Size(75, 25);
            this.addPartButton.TabIndex = 5;
            this.addPartButton.Text = "追加";
            this.addPartButton.UseVisualStyleBackColor = true;
            this.addPartButton.Click += new EventHandler(this.addPartButton_Click);
            // 
            // areaNameTextBox
            // 
            this.areaNameTextBox.Font = new Font("MS UI Gothic", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.areaNameTextBox.Location = new Point(152, 106);
            this.areaNameTextBox.Name = "areaNameTextBox";
            this.areaNameTextBox.Size = new Size(121, 22);
            this.areaNameTextBox.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new Point(69, 65);
            this.label4.Name = "label4";
            this.label4.Size = new Size(72, 16);
            this.label4.TabIndex = 8;
            this.label4.Text = "建物部位";
            // 
            // areaColorTextBox
            // 
            this.areaColorTextBox.Location = new Point(280, 108);
            this.areaColorTextBox.Name = "areaColorTextBox";
            this.areaColorTextBox.ReadOnly = true;
            this.areaColorTextBox.Size = new Size(36, 20);
            this.areaColorTextBox.TabIndex = 7;
            this.areaColorTextBox.TabStop = false;
            // 
            // colorChangeButton
            // 
            this.colorChangeButton.Location = new Point(322, 105);
            this.colorChangeButton.Name = "colorChangeButton";
            this.colorChangeButton.Size = new Size(45, 25);
            this.colorChangeButton.TabIndex = 6;
            this.colorChangeButton.Text = "変更";
            this.colorChangeButton.UseVisualStyleBackColor = true;
            this.colorChangeButton.Visible = false;
            this.colorChangeButton.Click += new EventHandler(this.colorChangeButton_Click);
            // 
            // unitLabel
            // 
            this.unitLabel.AutoSize = true;
            this.unitLabel.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.unitLabel.Location = new Point(263, 24);
            this.unitLabel.Name = "unitLabel";
            this.unitLabel.Size = new Size(24, 16);
            this.unitLabel.TabIndex = 9;
            this.unitLabel.Text = "㎡";
            // 
            // labelWarning
            // 
            this.labelWarning.AutoSize = true;
            this.labelWarning.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelWarning.ForeColor = Color.Black;
            this.labelWarning.Location = new Point(25, 354);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new Size(256, 30);
            this.labelWarning.TabIndex = 10;
            this.labelWarning.Text = "※除去エリアを二重に選択しても\r\n    算出結果が二重にマイナスされることはありません。";
            // 
            // panelRemovedArea
            // 
            this.panelRemovedArea.Controls.Add(this.label5);
            this.panelRemovedArea.Controls.Add(this.removedAreaNameTextBox);
            this.panelRemovedArea.Controls.Add(this.label6);
            this.panelRemovedArea.Controls.Add(this.removedAreaComboBox);
            this.panelRemovedArea.Controls.Add(this.groupBox1);
            this.panelRemovedArea.Location = new Point(20, 168);
            this.panelRemovedArea.Name = "panelRemovedArea";
            this.panelRemovedArea.Size = new Size(360, 139);
            this.panelRemovedArea.TabIndex = 11;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label5.Location = new Point(17, 63);
            this.label5.Name = "label5";
            this.label5.Size = new Size(155, 16);
            this.label5.TabIndex = 13;
            this.label5.Text = "除去エリア部位グループ";
            // 
            // removedAreaNameTextBox
            // 
            this.removedAreaNameTextBox.Font = new Font("MS UI Gothic", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.removedAreaNameTextBox.Location = new Point(192, 101);
            this.removedAreaNameTextBox.Name = "removedAreaNameTextBox";
            this.removedAreaNameTextBox.Size = new Size(121, 22);
            this.removedAreaNameTextBox.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label6.Location = new Point(17, 107);
            this.label6.Name = "label6";
            this.label6.Size = new Size(105, 16);
            this.label6.TabIndex = 8;
            this.label6.Text = "除去エリア名前";
            // 
            // removedAreaComboBox
            // 
            this.removedAreaComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.removedAreaComboBox.Font = new Font("MS UI Gothic", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.removedAreaComboBox.FormattingEnabled = true;
            this.removedAreaComboBox.Location = new Point(192, 61);
            this.removedAreaComboBox.Name = "removedAreaComboBox";
            this.removedAreaComboBox.Size = new Size(121, 23);
            this.removedAreaComboBox.TabIndex = 5;
            this.removedAreaComboBox.SelectedIndexChanged += new EventHandler(this.removedAreaComboBox_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Location = new Point(8, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(339, 48);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(126, 16);
            this.label1.TabIndex = 8;
            this.label1.Text = "除去エリアのデ－タ";
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new Point(273, 18);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(49, 17);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "面積";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new Point(184, 20);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(45, 17);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "長さ";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // checkShowRemovedArea
            // 
            this.checkShowRemovedArea.AutoSize = true;
            this.checkShowRemovedArea.Location = new Point(29, 144);
            this.checkShowRemovedArea.Name = "checkShowRemovedArea";
            this.checkShowRemovedArea.Size = new Size(127, 17);
            this.checkShowRemovedArea.TabIndex = 12;
            this.checkShowRemovedArea.Text = "除去エリアを表示する";
            this.checkShowRemovedArea.UseVisualStyleBackColor = true;
            this.checkShowRemovedArea.Visible = false;
            this.checkShowRemovedArea.CheckedChanged += new EventHandler(this.checkShowRemovedArea_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new Point(69, 108);
            this.label3.Name = "label3";
            this.label3.Size = new Size(40, 16);
            this.label3.TabIndex = 7;
            this.label3.Text = "名称";
            // 
            // ResultForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(402, 413);
            this.Controls.Add(this.checkShowRemovedArea);
            this.Controls.Add(this.panelRemovedArea);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.unitLabel);
            this.Controls.Add(this.colorChangeButton);
            this.Controls.Add(this.areaColorTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.areaNameTextBox);
            this.Controls.Add(this.addPartButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.addDataButton);
            this.Controls.Add(this.partNameComboBox);
            this.Controls.Add(this.resultLabel);
            this.Controls.Add(this.titleLabel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "ResultForm";
            this.Text = "算出結果";
            this.Load += new EventHandler(this.DrawingResultForm_Load);
            this.panelRemovedArea.ResumeLayout(false);
            this.panelRemovedArea.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public ResultForm()
        {
            InitializeComponent();
            // The warning text comes from the resource set for CultureClass.culture, replacing the
            // designer text.
            labelWarning.Text = rm.GetString("String239", CultureClass.culture);

        }

        //*************************************************************************
        //  Method      :ResultForm
        //  Function    :コンストラクタの拡張
        //  Argument    :double:measuredAreaValue  : 区画の面積
        //               List<string>:nameList       : 項目リスト
        //               List<Color>:partColor       : 色リスト
        //               int:selectedPart                 : 現在選択されている項目番号
        //  Retrun      :該当クラス
        //*************************************************************************          
        public ResultForm(double measuredAreaValue, List<string> nameList, List<Color> partColor, int selectedPart, int functionInt, bool ExistsWarning, bool hasRemovedArea)
        {
            // Constructor for a part list given as parallel name and colour lists. Each name
            // becomes both a plain combo item and a PartInformation with isUsed 1, so the combo
            // position and the partDataList index are the same for every part.
            InitializeComponent();
            labelWarning.Text = rm.GetString("String239", CultureClass.culture);
            if (ExistsWarning)
            {
                labelWarning.Visible = true;
            }
            else
            {
                labelWarning.Visible = false;
            }

            // Sets the title, unit and all localized captions before the value is shown.
            adjustCulture(functionInt);
            this.measuredValue = measuredAreaValue;
            this.colorList = partColor;
            // "F" with no precision uses the current culture's default number of decimals; with
            // two decimals, 12.345 shows as "12.35".
            resultLabel.Text = measuredAreaValue.ToString("F");
            // Moves the unit label to the result label's right edge so the unit follows the number
            // whatever its width.
            unitLabel.Location = new Point(resultLabel.Location.X + resultLabel.Size.Width, resultLabel.Location.Y);
            foreach (string s in nameList)
            {
                partNameComboBox.Items.Add(s);
                // The colour is taken by position: partDataList.Count is the index of the entry
                // being added, so the first name gets partColor[0] and the second gets
                // partColor[1].
                partDataList.Add(new PartInformation { partName = s, partColor = partColor[partDataList.Count], isUsed = 1 });
            }
            if (nameList.Count > 0)
            {
                // A selectedPart of -1 means nothing was chosen before, so the first part is used.
                if (selectedPart == -1)
                {
                    selectedPart = 0;
                }
                // Setting SelectedIndex raises partNameComboBox_SelectedIndexChanged. Here the
                // combo is not bound, so the handler falls back to the counted position, which
                // equals selectedPart because every part is used.
                partNameComboBox.SelectedIndex = selectedPart;
                areaColorTextBox.BackColor = colorList[selectedPart];
                // A colour now counts as set, so registering does not ask for one.
                qAreaColorSet = true;
            }
            // Only stored here; the Load handler uses it to show the removed-area checkbox.
            this.showRemovedArea = hasRemovedArea;
        }

        //*************************************************************************
        //  Method      :ResultForm
        //  Function    :コンストラクタの拡張
        //  Argument    :double:measuredAreaValue  : 測定値
        //               int:functionInt            : 表示種別
        //               bool:ExistsWarning         : 警告を表示するか
        //               bool:hasRemovedArea        : 除去エリアがあるか
        //  Retrun      :該当クラス
        //*************************************************************************          
        public ResultForm(double measuredAreaValue, int functionInt, bool ExistsWarning, bool hasRemovedArea)
        {
            // Constructor without a part list. partDataList and the part combo stay empty, and the
            // Load handler reads partDataList at the selected position, so the list is expected to
            // be filled and createAreaComboBox called before the form is shown.
            InitializeComponent();
            labelWarning.Text = rm.GetString("String239", CultureClass.culture);
            if (ExistsWarning)
            {
                labelWarning.Visible = true;
            }
            else
            {
                labelWarning.Visible = false;
            }

            adjustCulture(functionInt);
            this.measuredValue = measuredAreaValue;
            resultLabel.Text = measuredAreaValue.ToString("F");
            unitLabel.Location = new Point(resultLabel.Location.X + resultLabel.Size.Width, resultLabel.Location.Y);
            this.showRemovedArea = hasRemovedArea;
        }

        //*************************************************************************
        //  Method      :setComboboxData
        //  Function    :建物部位コンボボックスにデータを設定
        //  Argument    :Color:lastColor : 最後に使用可能な部位の色
        //  Retrun      :NA
        //  Create      :2012.4.24
        //*************************************************************************          
        private void setComboboxData(ref Color lastColor)
        {
            //建物部位名
            List<NameValuePair> datasourceSelect = new List<NameValuePair>();
            //建物部位名（除去エリア）
            List<NameValuePair> datasourceSelect2 = new List<NameValuePair>();

            // order counts every part, used or not, so each item's value is its true index in
            // partDataList even when unused parts are skipped.
            int order = 0;
            foreach (PartInformation part in partDataList)
            {
                if (part.isUsed == 1)
                {
                    //建物部位
                    datasourceSelect.Add(new NameValuePair(part.partName, order));
                    //建物部位名(除去エリア)
                    datasourceSelect2.Add(new NameValuePair(part.partName, order));
                    // After the loop this holds the colour of the last used part, which belongs to
                    // the last combo item. When no part is used, the caller's value is left as it
                    // was.
                    lastColor = part.partColor;
                }
                order++;
            }
            //建築部位コンボボックスにデータバインド
            partNameComboBox.DisplayMember = "name";
            // DisplayMember and ValueMember are set before DataSource, so the binding uses the
            // right properties from the start.
            partNameComboBox.ValueMember = "value";
            partNameComboBox.DataSource = datasourceSelect;

            // The removed-area combo gets its own list object. Two combo boxes bound to the same
            // list share one CurrencyManager in WinForms, and their selections would move
            // together.
            removedAreaComboBox.DisplayMember = "name";
            removedAreaComboBox.ValueMember = "value";
            removedAreaComboBox.DataSource = datasourceSelect2;
        }



        //*************************************************************************
        //  Method      :createAreaComboBox
        //  Function    :面積コンボボックスにデータを設定
        //  Argument    :int:selectedPart    :どの部位に含まれているか
        //  Retrun      :なし
        //  Create      :2012.1.29
        //                2012.4.24
        //*************************************************************************          
        public void createAreaComboBox(int selectedPart)
        {
            // The initial value stays in place only when no part is used. This method discards the
            // colour and uses partDataList directly below.
            Color lastColor = SystemColors.Control;
            this.setComboboxData(ref lastColor);

            if (partDataList.Count > 0)
            {
                if (selectedPart == -1)
                {
                    selectedPart = 0;
                }

                int comboBoxPos = 0;
                // selectedPart is a partDataList index, but SelectedIndex needs the combo
                // position. With parts [A used, B unused, C used] and selectedPart 2, the position
                // is 1. If selectedPart is an unused part, comboBoxPos stays 0.
                countComboBoxPos(selectedPart, ref comboBoxPos);
                partNameComboBox.SelectedIndex = comboBoxPos;
                // The colour comes from the list entry itself, not from the combo item.
                areaColorTextBox.BackColor = partDataList[selectedPart].partColor;
                qAreaColorSet = true;
            }
        }

        //*************************************************************************
        //  Method      :countComboBoxPos
        //  Function    :選択されたコンボボックスのポジションを取得
        //  Argument    :int:partNo : PartNoリストの位置
        //               int:comboBoxPos : コンボボックスの位置
        //  Retrun      :なし
        //  Create      :2012.4.25
        //*************************************************************************          
        private void countComboBoxPos(int partNo, ref int comboBoxPos)
        {
            // Counts only used parts, so it is the combo position the next used part will have.
            int comboPos = 0;
            //コンボボックへの位置に変換
            for (int i = 0; i < partDataList.Count; i++)
            {
                //使用フラグが有効で且つコンボボックスの位置に表示
                if (partDataList[i].isUsed == 1)
                {
                    // Unused parts never match, so an unused or out-of-range partNo leaves
                    // comboBoxPos unchanged.
                    if (i == partNo)
                    {
                        comboBoxPos = comboPos;
                        return;
                    }
                    comboPos++;
                }
            }
        }


        /****************************************************************************
       * 分類    ：countPartPosition()
       * 機能    ：コンボボックスの位置をPartNoに変換
       * 引数    ：int comboBoxPos : コンボボックスの位置
       *           int partNo      : PartNoリストの位置
       * 戻り値  ：なし
       * 作成    ：2012.1.29  変更 2012.5.25
       ****************************************************************************/
        private void countPartPosition(int comboBoxPos, ref int partNo)
        {
            // Inverse of countComboBoxPos: each used part uses up one step of comboBoxPos, and the
            // part that brings it to -1 is the one at that position. With [A used, B unused, C
            // used] and position 1, A takes it to 0 and C to -1, so partNo is 2.
            for (int i = 0; i < partDataList.Count; i++)
            {
                if (partDataList[i].isUsed == 1)
                {
                    comboBoxPos--;
                    // A starting comboBoxPos of -1 (no selection) drops to -2 at the first used
                    // part and never returns to -1, so partNo keeps the caller's value, which is 0
                    // in the callers here.
                    if (comboBoxPos == -1)
                    {
                        partNo = i;
                        return;
                    }
                }
            }
        }

        /****************************************************************************
        * 分類    ：adjustCulture()
        * 機能    ：Culture情報に基づいてUIの表示設定
        * 引数    ：int functionInt :6なら面積、それ以外は測長
        * 戻り値  ：なし
        * 作成    ：2011.1.29  変更2012.5.18
        ****************************************************************************/
        private void adjustCulture(int functionInt)
        {
            // 6 (Function.CalculateArea) means area (㎡). Any other value is shown as a length (m).
            if (functionInt == (int)Function.CalculateArea)
            {
                // Title and unit follow the measurement type. Every other caption below is set the
                // same way for both types.
                titleLabel.Text = rm.GetString("String040", CultureClass.culture);  //面積
                unitLabel.Text = "㎡";
            }
            else
            {
                titleLabel.Text = rm.GetString("String219", CultureClass.culture);  //測長
                unitLabel.Text = "m";
            }

            label4.Text = rm.GetString("String096", CultureClass.culture);      //建物部位
            label3.Text = rm.GetString("String083", CultureClass.culture);      //名称
            addDataButton.Text = rm.GetString("String057", CultureClass.culture);  //登録
            cancelButton.Text = rm.GetString("String054", CultureClass.culture);   //キャンセル
            checkShowRemovedArea.Text = rm.GetString("String218", CultureClass.culture);    //除去エリアを表示する
            radioButton1.Text = rm.GetString("String219", CultureClass.culture);   //測長
            radioButton2.Text = rm.GetString("String040", CultureClass.culture);   //面積
            label5.Text = rm.GetString("String221", CultureClass.culture); //除去エリア部位グループ
            label6.Text = rm.GetString("String222", CultureClass.culture); //除去エリア名前
            // Sets the same warning text as the constructors, so it follows CultureClass.culture
            // whichever constructor ran.
            labelWarning.Text = rm.GetString("String239", CultureClass.culture); //メッセージ
        }

        #region Event Handler

        //*************************************************************************
        //  Method      :Event Handler
        //  Function    :[変更]ボタンが押されたとき色選択ダイアログを表示
        //  Argument    :default
        //  Retrun      :void:なし
        //  Create      :2012.1.29
        //*************************************************************************          
        private void colorChangeButton_Click(object sender, EventArgs e)
        {
            // A cancelled dialog leaves both the colour and qAreaColorSet as they were. The button
            // that opens this dialog starts hidden in InitializeComponent.
            if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                areaColorTextBox.BackColor = colorDialog1.Color;
                qAreaColorSet = true;
            }
        }



        //*************************************************************************
        //  Method      :partNameComboBox_SelectedIndexChanged
        //  Function    :部位名コンボボックスから部位名が選択されたとき
        //  Argument    :default
        //  Retrun      :なし
        //  Create      :2012.1.29
        //*************************************************************************          
        private void partNameComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int pos = 0;
            countPartPosition(this.partNameComboBox.SelectedIndex, ref pos);
            // SelectedValue holds the index into partDataList, not the combo position, because
            // setComboboxData skips parts whose isUsed is not 1. With parts [A used, B unused, C
            // used], picking C gives SelectedIndex 1 but value 2. The countPartPosition result
            // above is overwritten here. The name-list constructor fills the combo unbound, so it
            // has no value and the counted position stands.
            pos = int.Parse((this.partNameComboBox.SelectedValue ?? pos).ToString());//コンボボックスのSelectedIndexでは正しいポジションが取得できない。Valueで取得するように修正。
            // The colour shown always follows the selected part's stored colour, and qAreaColorSet
            // is then marked true, so any selection meets the colour check when registering.
            this.areaColorTextBox.BackColor = partDataList[pos].partColor;
            qAreaColorSet = true;
        }


        //*************************************************************************
        //  Method      :addDataButton_Click
        //  Function    :[登録]ボタンがクリックされたときの処理
        //               各情報に不足がないことをチェック
        //  Argument    :default
        //  Retrun      :なし
        //  Create      :2012.1.29
        //*************************************************************************          
        private void addDataButton_Click(object sender, EventArgs e)
        {
            //未指定項目チェック
            //建築部位が何も選択されていない場合
            if (partNameComboBox.SelectedIndex == -1)
            {
                // The checks run in this order and stop at the first failure, each with its own
                // localized message; the form stays open so the user can correct the input.
                MessageBox.Show(rm.GetString("String104", CultureClass.culture));   //建築部位が選択されていません
                return;
            }

            //名前が何も記入されていない場合
            if (areaNameTextBox.Text.Length == 0)
            {
                MessageBox.Show(rm.GetString("String097", CultureClass.culture));   //名前を記入してください
                return;
            }

            //色が選択されていない場合
            if (qAreaColorSet == false)
            {
                MessageBox.Show(rm.GetString("String098", CultureClass.culture));   //面積表示色を設定してください
                return;
            }

            //除去エリア部位コンボボクス
            if (checkShowRemovedArea.Checked == true && removedAreaComboBox.SelectedIndex == -1)
            {
                // The two removed-area checks apply only while the checkbox is ticked; otherwise
                // the removed-area fields are not required.
                MessageBox.Show(rm.GetString("String244", CultureClass.culture));    //除去エリアの建築部位を選択してください
                return;
            }

            //除去エリア名称テキストボックス
            if (checkShowRemovedArea.Checked == true && removedAreaNameTextBox.Text.Length == 0)
            {
                MessageBox.Show(rm.GetString("String223", CultureClass.culture));    //除去エリアの名前を記入してください
                return;
            }

            //書き込みログにクリック記録
            writeLogList.Add("addDataButton_Click");

            // Results are copied to the public fields only after every check passes, so a
            // cancelled or failed attempt leaves them as they were.
            this.areaName = this.areaNameTextBox.Text;
            this.areaColor = this.areaColorTextBox.BackColor;
            // selectedPartIndex briefly holds the combo position, then is overwritten with the
            // partDataList index, from SelectedValue when the combo is bound or from
            // countPartPosition when it is not.
            this.selectedPartIndex = this.partNameComboBox.SelectedIndex;
            int pos = 0;
            countPartPosition(this.selectedPartIndex, ref pos);
            pos = int.Parse((this.partNameComboBox.SelectedValue ?? pos).ToString());
            this.selectedPartIndex = pos;

            // Copied even when the removed-area panel is hidden, in which case it is whatever the
            // text box holds.
            this.removedAreaName = this.removedAreaNameTextBox.Text;

            // Both radio buttons share groupBox1, so only one can be checked, and radioButton1
            // starts checked: 0 stands for length and 1 for area.
            if (radioButton1.Checked == true)
            {
                removedLengthOrArea = 0;
            }
            else if (radioButton2.Checked == true)
            {
                removedLengthOrArea = 1;
            }

            // Setting DialogResult on a modal form already ends ShowDialog; Close follows so the
            // form also closes when shown without ShowDialog.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        //*************************************************************************
        //  Method      :cancelButton_Click
        //  Function    :[キャンセル]が押されました。
        //  Argument    :なし
        //  Retrun      :なし
        //  Create      :2011.1.29
        //*************************************************************************          
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // The public result fields are not touched, so the caller sees only Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }


        //*************************************************************************
        //  Method      :addPartButton_Click
        //  Function    :[追加]ボタンが押された時
        //  Argument    :なし
        //  Retrun      :なし
        //  Create      :2012.1.29
        //*************************************************************************          
        private void addPartButton_Click(object sender, EventArgs e)
        {
            // The click is logged whether or not the settings dialog is confirmed.
            writeLogList.Add("addPartButton_Click");

            DisplaySettingsForm displayForm = new DisplaySettingsForm();
            // The settings dialog gets this form's list object itself, so the grid must be built
            // after the list is assigned.
            displayForm.partDataList = this.partDataList;
            displayForm.createDataGrid();
            displayForm.isPartListNeedSave = this.isPartListNeedSave;
            if (displayForm.ShowDialog() == DialogResult.OK)
            {
                // Only on OK is the returned list taken back and the combo boxes rebound, so the
                // items and their index values match the edited list.
                this.partDataList = displayForm.partDataList;

                Color lastColor = SystemColors.Control;
                this.setComboboxData(ref lastColor);
                // Selects the last used part. lastColor from setComboboxData is that same part's
                // colour, so the colour box matches the selection.
                partNameComboBox.SelectedIndex = partNameComboBox.Items.Count - 1;
                this.areaColorTextBox.BackColor = lastColor;
                this.isPartListNeedSave = displayForm.isPartListNeedSave;
            }
            // The settings dialog's log is appended after its result is known, whether it was
            // confirmed or cancelled, so clicks made there keep their order inside this form's
            // log.
            foreach (string entry in displayForm.writeLogList)
            {
                writeLogList.Add(entry);
            }
            // The dialog was shown with ShowDialog, which does not dispose it on close, so it is
            // disposed here after its data has been read.
            displayForm.Dispose();
        }

        //*************************************************************************
        //  Method      :DrawingResultForm_Load
        //  Function    :フォーム表示時の初期設定
        //  Argument    :default
        //  Retrun      :なし
        //*************************************************************************          
        private void DrawingResultForm_Load(object sender, EventArgs e)
        {
            // Calling the handler sets the colour for the initial selection. It parses
            // SelectedValue, or takes the counted position when partNameComboBox is not bound.
            partNameComboBox_SelectedIndexChanged(sender, e);
            // The checkbox is hidden in the designer and appears only when the caller reported a
            // removed area; it always starts unticked.
            if (showRemovedArea)
            {
                checkShowRemovedArea.Visible = true;
                checkShowRemovedArea.Checked = false;
            }
            // Called directly because setting Checked to false when it is already false raises no
            // CheckedChanged event, and the compact layout must still be applied.
            checkShowRemovedArea_CheckedChanged(sender, e);
        }

        //*************************************************************************
        //  Method      :checkShowRemovedArea_CheckedChanged
        //  Function    :除去エリアの表示切替に合わせてレイアウトを変更
        //  Argument    :default
        //  Retrun      :なし
        //*************************************************************************          
        private void checkShowRemovedArea_CheckedChanged(object sender, EventArgs e)
        {
            // Only the height changes; the width the form already has is kept.
            Size currentSize = this.Size;
            // Ticked: the panel shows and the buttons sit below it at y 320 in a form 435 high.
            // The warning is always placed 34 pixels below the buttons.
            if (checkShowRemovedArea.Checked)
            {
                panelRemovedArea.Visible = true;
                addDataButton.Location = new Point(182, 320);
                cancelButton.Location = new Point(285, 320);
                labelWarning.Location = new Point(24, cancelButton.Location.Y + 34);
                this.Size = new Size(currentSize.Width, 435);
                showRemovedArea = true;
                return;
            }
            // Unticked: the buttons move up to y 168, where the panel would start, and the form
            // shrinks to 275 high so no empty space is left.
            panelRemovedArea.Visible = false;
            addDataButton.Location = new Point(182, 168);
            cancelButton.Location = new Point(285, 168);
            labelWarning.Location = new Point(24, cancelButton.Location.Y + 34);
            this.Size = new Size(currentSize.Width, 275);
            showRemovedArea = false;
        }

        //*************************************************************************
        //  Method      :removedAreaComboBox_SelectedIndexChanged
        //  Function    :除去エリアの建物部位が選択されたとき
        //  Argument    :default
        //  Retrun      :なし
        //*************************************************************************          
        private void removedAreaComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The item value is the partDataList index, not the combo position, so the name below
            // is read from the right part even when unused parts are left out of the combo.
            removedAreaPartIndex = int.Parse(removedAreaComboBox.SelectedValue.ToString());
            removedAreaPartString = partDataList[removedAreaPartIndex].partName;
        }
        #endregion
    }
}
