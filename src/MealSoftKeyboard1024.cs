/*
 * Lays out the inherited keyboard buttons and labels into a 408 by 220 grid, changing only their
 * positions and sizes.
 */
using System.Windows.Forms;

namespace Obneza.Meal {
    public class MealSoftKeyboard1024 : MealSoftKeybord {
        #region 基本代码
        private System.ComponentModel.IContainer components;
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnQ and btn1 are given a size but no location here, so they keep whatever location they
        /// already had.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // btnBackSpace
            // 
            this.btnBackSpace.Location = new System.Drawing.Point(304, 132);
            this.btnBackSpace.Size = new System.Drawing.Size(76, 39);
            // 
            // btnZ
            // 
            this.btnZ.Location = new System.Drawing.Point(24, 132);
            this.btnZ.Size = new System.Drawing.Size(36, 39);
            // 
            // btnV
            // 
            this.btnV.Location = new System.Drawing.Point(144, 132);
            this.btnV.Size = new System.Drawing.Size(36, 39);
            // 
            // btnW
            // 
            this.btnW.Location = new System.Drawing.Point(44, 44);
            this.btnW.Size = new System.Drawing.Size(36, 39);
            // 
            // btnX
            // 
            this.btnX.Location = new System.Drawing.Point(64, 132);
            this.btnX.Size = new System.Drawing.Size(36, 39);
            // 
            // btnR
            // 
            this.btnR.Location = new System.Drawing.Point(124, 44);
            this.btnR.Size = new System.Drawing.Size(36, 39);
            // 
            // btnS
            // 
            this.btnS.Location = new System.Drawing.Point(64, 88);
            this.btnS.Size = new System.Drawing.Size(36, 39);
            // 
            // btnT
            // 
            this.btnT.Location = new System.Drawing.Point(164, 44);
            this.btnT.Size = new System.Drawing.Size(36, 39);
            // 
            // btnN
            // 
            this.btnN.Location = new System.Drawing.Point(224, 132);
            this.btnN.Size = new System.Drawing.Size(36, 39);
            // 
            // btnO
            // 
            this.btnO.Location = new System.Drawing.Point(324, 44);
            this.btnO.Size = new System.Drawing.Size(36, 39);
            // 
            // btnP
            // 
            this.btnP.Location = new System.Drawing.Point(364, 44);
            this.btnP.Size = new System.Drawing.Size(36, 39);
            // 
            // btnJ
            // 
            this.btnJ.Location = new System.Drawing.Point(264, 88);
            this.btnJ.Size = new System.Drawing.Size(36, 39);
            // 
            // btnK
            // 
            this.btnK.Location = new System.Drawing.Point(304, 88);
            this.btnK.Size = new System.Drawing.Size(36, 39);
            // 
            // btnL
            // 
            this.btnL.Location = new System.Drawing.Point(344, 88);
            this.btnL.Size = new System.Drawing.Size(36, 39);
            // 
            // btnF
            // 
            this.btnF.Location = new System.Drawing.Point(144, 88);
            this.btnF.Size = new System.Drawing.Size(36, 39);
            // 
            // btnG
            // 
            this.btnG.Location = new System.Drawing.Point(184, 88);
            this.btnG.Size = new System.Drawing.Size(36, 39);
            // 
            // btnH
            // 
            this.btnH.Location = new System.Drawing.Point(224, 88);
            this.btnH.Size = new System.Drawing.Size(36, 39);
            // 
            // btnY
            // 
            this.btnY.Location = new System.Drawing.Point(204, 44);
            this.btnY.Size = new System.Drawing.Size(36, 39);
            // 
            // btnU
            // 
            this.btnU.Location = new System.Drawing.Point(244, 44);
            this.btnU.Size = new System.Drawing.Size(36, 39);
            // 
            // btnQ
            // 
            this.btnQ.Size = new System.Drawing.Size(36, 39);
            // 
            // btnM
            // 
            this.btnM.Location = new System.Drawing.Point(264, 132);
            this.btnM.Size = new System.Drawing.Size(36, 39);
            // 
            // btnI
            // 
            this.btnI.Location = new System.Drawing.Point(284, 44);
            this.btnI.Size = new System.Drawing.Size(36, 39);
            // 
            // btnE
            // 
            this.btnE.Location = new System.Drawing.Point(84, 44);
            this.btnE.Size = new System.Drawing.Size(36, 39);
            // 
            // btnB
            // 
            this.btnB.Location = new System.Drawing.Point(184, 132);
            this.btnB.Size = new System.Drawing.Size(36, 39);
            // 
            // btnC
            // 
            this.btnC.Location = new System.Drawing.Point(104, 132);
            this.btnC.Size = new System.Drawing.Size(36, 39);
            // 
            // btnD
            // 
            this.btnD.Location = new System.Drawing.Point(104, 88);
            this.btnD.Size = new System.Drawing.Size(36, 39);
            // 
            // btnA
            // 
            this.btnA.Location = new System.Drawing.Point(24, 88);
            this.btnA.Size = new System.Drawing.Size(36, 39);
            // 
            // btn9
            // 
            this.btn9.Location = new System.Drawing.Point(324, 2);
            this.btn9.Size = new System.Drawing.Size(36, 39);
            // 
            // btn8
            // 
            this.btn8.Location = new System.Drawing.Point(284, 2);
            this.btn8.Size = new System.Drawing.Size(36, 39);
            // 
            // btn7
            // 
            this.btn7.Location = new System.Drawing.Point(244, 2);
            this.btn7.Size = new System.Drawing.Size(36, 39);
            // 
            // btn6
            // 
            this.btn6.Location = new System.Drawing.Point(204, 2);
            this.btn6.Size = new System.Drawing.Size(36, 39);
            // 
            // btn5
            // 
            this.btn5.Location = new System.Drawing.Point(164, 2);
            this.btn5.Size = new System.Drawing.Size(36, 39);
            // 
            // btn4
            // 
            this.btn4.Location = new System.Drawing.Point(124, 2);
            this.btn4.Size = new System.Drawing.Size(36, 39);
            // 
            // btn3
            // 
            this.btn3.Location = new System.Drawing.Point(84, 2);
            this.btn3.Size = new System.Drawing.Size(36, 39);
            // 
            // btnSpaceNumber
            // 
            this.btnSpaceNumber.Location = new System.Drawing.Point(15, 176);
            this.btnSpaceNumber.Size = new System.Drawing.Size(205, 39);
            // 
            // btn2
            // 
            this.btn2.Location = new System.Drawing.Point(44, 2);
            this.btn2.Size = new System.Drawing.Size(36, 39);
            // 
            // btn1
            // 
            this.btn1.Size = new System.Drawing.Size(36, 39);
            // 
            // btn0
            // 
            this.btn0.Location = new System.Drawing.Point(364, 2);
            this.btn0.Size = new System.Drawing.Size(36, 39);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(224, 176);
            this.label1.Size = new System.Drawing.Size(76, 39);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(304, 176);
            this.label2.Size = new System.Drawing.Size(76, 39);
            // 
            // MealSoftKeyboard1024
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MealSoftKeyboard1024";
            this.Size = new System.Drawing.Size(408, 220);
            this.ResumeLayout(false);

        }
        #endregion

        #region 构造方法
        public MealSoftKeyboard1024() {
            InitializeComponent();
        }
        #endregion
    }
}
