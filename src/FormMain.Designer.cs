namespace K6PMThermalViewer
{
    partial class FormMain
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView lvMain;
        private System.Windows.Forms.Label labError;
        private System.Windows.Forms.Button btTimeSeries;
        private System.Windows.Forms.Button btThermalImage;

        /// <summary>
        /// 使用中のすべてのリソースをクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.lvMain = new System.Windows.Forms.ListView();
            this.labError = new System.Windows.Forms.Label();
            this.btTimeSeries = new System.Windows.Forms.Button();
            this.btThermalImage = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvMain
            // 
            this.lvMain.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lvMain.HideSelection = false;
            this.lvMain.Location = new System.Drawing.Point(12, 12);
            this.lvMain.MultiSelect = false;
            this.lvMain.Name = "lvMain";
            this.lvMain.Size = new System.Drawing.Size(470, 330);
            this.lvMain.TabIndex = 5;
            this.lvMain.TabStop = false;
            this.lvMain.UseCompatibleStateImageBehavior = false;
            this.lvMain.View = System.Windows.Forms.View.Details;
            this.lvMain.SelectedIndexChanged += new System.EventHandler(this.lvMain_SelectedIndexChanged);
            // 
            // labError
            // 
            this.labError.AutoEllipsis = true;
            this.labError.ForeColor = System.Drawing.Color.Red;
            this.labError.Location = new System.Drawing.Point(12, 349);
            this.labError.Margin = new System.Windows.Forms.Padding(0);
            this.labError.Name = "labError";
            this.labError.Size = new System.Drawing.Size(230, 23);
            this.labError.TabIndex = 10;
            this.labError.Text = "Error Message shown";
            this.labError.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btTimeSeries
            // 
            this.btTimeSeries.AutoEllipsis = true;
            this.btTimeSeries.Location = new System.Drawing.Point(256, 349);
            this.btTimeSeries.Name = "btTimeSeries";
            this.btTimeSeries.Size = new System.Drawing.Size(100, 23);
            this.btTimeSeries.TabIndex = 11;
            this.btTimeSeries.Text = "Time Series";
            this.btTimeSeries.UseVisualStyleBackColor = true;
            this.btTimeSeries.Click += new System.EventHandler(this.btnOflvMain_Click);
            // 
            // btThermalImage
            // 
            this.btThermalImage.AutoEllipsis = true;
            this.btThermalImage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btThermalImage.Location = new System.Drawing.Point(362, 349);
            this.btThermalImage.Name = "btThermalImage";
            this.btThermalImage.Size = new System.Drawing.Size(120, 23);
            this.btThermalImage.TabIndex = 12;
            this.btThermalImage.Text = "Thermal Image";
            this.btThermalImage.UseVisualStyleBackColor = true;
            this.btThermalImage.Click += new System.EventHandler(this.btnOflvMain_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(494, 381);
            this.Controls.Add(this.btThermalImage);
            this.Controls.Add(this.btTimeSeries);
            this.Controls.Add(this.labError);
            this.Controls.Add(this.lvMain);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Text = "K6PM Thermal Viewer";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
