/*
 * A dialog for browsing the viewer's layer tree and editing the selected layer's name, visibility
 * and capture flag. The tree is filled lazily: top-level nodes are added first, and layer sets
 * with children get a placeholder child so they show an expander. On first expansion, BeforeExpand
 * swaps that placeholder for real nodes. Each node's Tag holds its ILayer, which the select,
 * cancel and OK handlers read. Editing follows Modify, then OK or Cancel, and only a change in
 * visibility redraws the map.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LineViewLib
{
	public class LVLayerDlg : System.Windows.Forms.Form
	{
        /// <summary>
        /// Supplies LAYERSET and the total object count, and receives the redraw calls after a
        /// visibility change.
        /// </summary>
        private LineViewCtl m_viewer;
        /// <summary>
        /// Index 0 is the icon for layer sets and index 1 is the icon for plain layers. These
        /// indexes must match the order of Images.Add in InitializeComponent.
        /// </summary>
        private int Index_Folder = 0;
        private int Index_Layer = 1;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Text of the placeholder child. The placeholder has no Tag, which is how BeforeExpand
        /// tells it apart from real children.
        /// </summary>
        private string TempNodeName = "sweatsweet";
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbVisible;
        private System.Windows.Forms.CheckBox cbCapturable;
        private System.Windows.Forms.Button btModify;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TreeView tvLayers;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lCountInLayer;
        private System.Windows.Forms.Label lCountInTotal;
        private System.Windows.Forms.Button btCancel;

        public LVLayerDlg(LineViewCtl viewer)
		{
			InitializeComponent();
            m_viewer = viewer;

            FillTreeView();
			tvLayers.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(tvLayers_BeforeExpand);
            // The title gets the layer set name appended, and the total object count is read once,
            // when the dialog opens.
            this.Text = "图层管理-" + viewer.LAYERSET.Name;
            lCountInTotal.Text = m_viewer.MapObjectsCount.ToString();
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LVLayerDlg));
			this.tvLayers = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.tbName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbVisible = new System.Windows.Forms.CheckBox();
			this.cbCapturable = new System.Windows.Forms.CheckBox();
			this.btModify = new System.Windows.Forms.Button();
			this.btOk = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.lCountInLayer = new System.Windows.Forms.Label();
			this.lCountInTotal = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			// 
			// tvLayers
			// 
			this.tvLayers.ImageList = this.imageList1;
			this.tvLayers.Location = new System.Drawing.Point(8, 8);
			this.tvLayers.Size = new System.Drawing.Size(160, 184);
			this.tvLayers.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvLayers_AfterSelect);
			// 
			// imageList1
			// 
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource")));
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource1")));
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// tbName
			// 
			this.tbName.Enabled = false;
			this.tbName.Location = new System.Drawing.Point(176, 32);
			this.tbName.Size = new System.Drawing.Size(144, 21);
			this.tbName.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(176, 8);
			this.label1.Size = new System.Drawing.Size(144, 20);
			this.label1.Text = "名称：";
			// 
			// cbVisible
			// 
			this.cbVisible.Enabled = false;
			this.cbVisible.Location = new System.Drawing.Point(176, 72);
			this.cbVisible.Size = new System.Drawing.Size(48, 20);
			this.cbVisible.Text = "可见";
			// 
			// cbCapturable
			// 
			this.cbCapturable.Enabled = false;
			this.cbCapturable.Location = new System.Drawing.Point(256, 72);
			this.cbCapturable.Size = new System.Drawing.Size(64, 20);
			this.cbCapturable.Text = "可捕捉";
			// 
			// btModify
			// 
			this.btModify.Enabled = false;
			this.btModify.Location = new System.Drawing.Point(176, 168);
			this.btModify.Size = new System.Drawing.Size(48, 24);
			this.btModify.Text = "修改";
			this.btModify.Click += new System.EventHandler(this.btModify_Click);
			// 
			// btOk
			// 
			this.btOk.Enabled = false;
			this.btOk.Location = new System.Drawing.Point(224, 168);
			this.btOk.Size = new System.Drawing.Size(48, 24);
			this.btOk.Text = "确定";
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// btCancel
			// 
			this.btCancel.Enabled = false;
			this.btCancel.Location = new System.Drawing.Point(272, 168);
			this.btCancel.Size = new System.Drawing.Size(48, 24);
			this.btCancel.Text = "取消";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(176, 104);
			this.label2.Size = new System.Drawing.Size(96, 20);
			this.label2.Text = "图层对象数量：";
			// 
			// lCountInLayer
			// 
			this.lCountInLayer.Location = new System.Drawing.Point(272, 104);
			this.lCountInLayer.Size = new System.Drawing.Size(48, 20);
			// 
			// lCountInTotal
			// 
			this.lCountInTotal.Location = new System.Drawing.Point(272, 136);
			this.lCountInTotal.Size = new System.Drawing.Size(48, 20);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(176, 136);
			this.label4.Size = new System.Drawing.Size(96, 20);
			this.label4.Text = "全图对象总数：";
			// 
			// LVLayerDlg
			// 
			this.ClientSize = new System.Drawing.Size(330, 199);
			this.Controls.Add(this.lCountInTotal);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.lCountInLayer);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOk);
			this.Controls.Add(this.btModify);
			this.Controls.Add(this.cbCapturable);
			this.Controls.Add(this.cbVisible);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.tvLayers);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "图层管理";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.LVLayerDlg_Closing);

        }

        private void FillTreeView()
        {
            LayerSet ls = m_viewer.LAYERSET;
            for(int i=0; i<ls.Count; i++)
            {
                ILayer lyr = ls[i];
                TreeNode node = new TreeNode(lyr.Name);
                if(lyr.MAPOBJECT_TYPE == MapObjectType.LayerSet)
                {
                    // A placeholder is added only when the set reports children, so empty sets
                    // show no expander.
                    if( lyr.LayersCount>0 )
                        node.Nodes.Add(TempNodeName);//临时子节点
                    node.ImageIndex = Index_Folder;
                    node.SelectedImageIndex = Index_Folder;
                }
                else
                {
                    node.ImageIndex = Index_Layer;
                    node.SelectedImageIndex = Index_Layer;
                }
                // The Tag links the node back to its layer for the select, cancel and OK handlers.
                node.Tag = lyr;
                tvLayers.Nodes.Add(node);
            }
        }
        private void tvLayers_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            TreeNode node = tvLayers.SelectedNode;
            if( node==null)
            {
                btModify.Enabled = false;
                return;
            }

            ILayer l = node.Tag as ILayer;
            // Copies the layer's values into the controls, which stay disabled until Modify is
            // pressed.
            if( l!=null && cbVisible!=null)
            {
                tbName.Text = l.Name;
				cbVisible.Checked = l.Visible;
                cbCapturable.Checked = l.Capturable;
                lCountInLayer.Text = l.MapObjectsCount.ToString();
                btModify.Enabled = true;
            }
        }


        private void btModify_Click(object sender, System.EventArgs e)
        {
            // Enters edit mode: the inputs and OK/Cancel are enabled, and Modify is disabled until
            // the edit ends.
            tbName.Enabled = true;
            cbVisible.Enabled = true;
            cbCapturable.Enabled = true;
            btModify.Enabled = false;
            btOk.Enabled = true;
            btCancel.Enabled = true;

        }

        private void btCancel_Click(object sender, System.EventArgs e)
        {
            TreeNode node = tvLayers.SelectedNode;
            if( node==null)
            {
                btModify.Enabled = false;
                return;
            }

            // Discards the edits by reloading every field from the layer stored in the node, then
            // returns to view mode.
            ILayer l = node.Tag as ILayer;

            tbName.Text = l.Name;
            cbVisible.Checked = l.Visible;
            cbCapturable.Checked = l.Capturable;
            lCountInLayer.Text = l.MapObjectsCount.ToString();

            tbName.Enabled = false;
            cbVisible.Enabled = false;
            cbCapturable.Enabled = false;
            btModify.Enabled = true;
            btOk.Enabled = false;
            btCancel.Enabled = false;

        }

        private void btOk_Click(object sender, System.EventArgs e)
        {
            TreeNode node = tvLayers.SelectedNode;
            ILayer l = node.Tag as ILayer;
            // The node text is updated together with the name so the tree shows the new name right
            // away.
            if(l.Name!=tbName.Text)
            {
                l.Name = tbName.Text;
                node.Text = tbName.Text;
            }
			// Capturable is written every time, while visibility is handled after the controls are
			// reset.
			l.Capturable = cbCapturable.Checked;
			tbName.Enabled = false;
            cbVisible.Enabled = false;
            cbCapturable.Enabled = false;
            btModify.Enabled = true;
            btOk.Enabled = false;
            btCancel.Enabled = false;

            // Only a change in visibility makes UpdateMap and BroadcastPreviewMapChanged run;
            // edits to the name or capture flag do not redraw.
            if(l.Visible!=cbVisible.Checked)
            {
                l.Visible = cbVisible.Checked;
                m_viewer.UpdateMap();
                m_viewer.BroadcastPreviewMapChanged();
            }
        }
        private void tvLayers_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            TreeNode node = e.Node;
            LayerSet ls = node.Tag as LayerSet;
            // A first child with a Tag means the real children are already loaded, so later
            // expansions reuse them.
            if( node.Nodes[0].Tag!=null ) 
                return; // 已经添加子节点了。

            // Removes the placeholder and builds one level of children. Deeper sets get their own
            // placeholder, so the tree grows one level per expansion.
            node.Nodes.Clear();
            for(int i=0; i<ls.Count; i++)
            {
                ILayer lyr = ls[i];
                TreeNode n = new TreeNode(lyr.Name);
                if(lyr.MAPOBJECT_TYPE == MapObjectType.LayerSet)
                {
                    // 添加下一级子节点
                    if( lyr.LayersCount>0 )
                        n.Nodes.Add(TempNodeName);//临时子节点
                    n.ImageIndex = Index_Folder;
                    n.SelectedImageIndex = Index_Folder;
                }
                else
                {
                    n.ImageIndex = Index_Layer;
                    n.SelectedImageIndex = Index_Layer;
                }
                n.Tag = lyr;
                node.Nodes.Add(n);
            }

        }

        private void LVLayerDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Detaches the tree handlers as the dialog closes.
            tvLayers.BeforeExpand -= new System.Windows.Forms.TreeViewCancelEventHandler(tvLayers_BeforeExpand);
            tvLayers.AfterSelect -= new System.Windows.Forms.TreeViewEventHandler(tvLayers_AfterSelect);
        }


	}
}
