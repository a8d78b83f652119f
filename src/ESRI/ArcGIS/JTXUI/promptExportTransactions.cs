/*
 * Dialog that exports logged JTX transactions to XML. The user chooses between one file for all
 * transactions and a folder that gets one file per transaction. A where clause, typed in or built
 * in a query dialog against the transactions table, can narrow the set. OK fetches the matching
 * set from the database's transaction manager and writes it. The radio and text-box handlers
 * disable the path controls of the unused mode and enable OK only while the active mode's path is
 * non-empty.
 */
using System;
using System.Windows.Forms;
using System.IO;

using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.JTX.Utilities;

namespace ESRI.ArcGIS.JTXUI
{
    public partial class promptExportTransactions : Form
    {
        /// <summary>
        /// Kept so the query builder can open the transactions table later.
        /// </summary>
        private IJTXDatabase m_ipDatabase;
        private IJTXTransactionManager m_ipTransManager;

        public promptExportTransactions(IJTXDatabase ipDatabase)
        {
            InitializeComponent();

            m_ipDatabase = ipDatabase;
            m_ipTransManager = ipDatabase.TransactionManager;
        }

        #region Events
        private void promptExportTransactions_Load(object sender, EventArgs e)
        {
            // OK stays disabled until a TextChanged or CheckedChanged handler finds a non-empty
            // path for the active mode.
            button_okay.Enabled = false;

            radioButton_allTrans.Checked = true;
            textBox_folderPath.Enabled = false;
            button_browseFolder.Enabled = false;
        }

        private void radioButton_allTrans_CheckedChanged(object sender, EventArgs e)
        {
            // A switch fires both radio handlers, one for the button losing its check and one for
            // the button gaining it; only the gaining handler updates OK, so OK follows the newly
            // active path.
            bool selected = radioButton_allTrans.Checked;

            textBox_filePath.Enabled = selected;
            button_browseFile.Enabled = selected;

            textBox_folderPath.Enabled = !selected;
            button_browseFolder.Enabled = !selected;

            if (selected)
            {
                button_okay.Enabled = (textBox_filePath.Text.Length > 0);
            }
        }

        private void radioButton_perTrans_CheckedChanged(object sender, EventArgs e)
        {
            bool selected = radioButton_perTrans.Checked;

            textBox_filePath.Enabled = !selected;
            button_browseFile.Enabled = !selected;

            textBox_folderPath.Enabled = selected;
            button_browseFolder.Enabled = selected;

            if (selected)
            {
                button_okay.Enabled = (textBox_folderPath.Text.Length > 0);
            }
        }

        private void button_browseFile_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                textBox_filePath.Text = saveFileDialog.FileName;
            }
        }

        private void button_browseFolder_Click(object sender, EventArgs e)
        {
            if (folderBrowser.ShowDialog(this) == DialogResult.OK)
            {
                textBox_folderPath.Text = folderBrowser.SelectedPath;
            }
        }

        private void textBox_filePath_TextChanged(object sender, EventArgs e)
        {
            // Sets OK from this box alone; the inactive mode's box and browse button are disabled,
            // so normally only the active path changes.
            button_okay.Enabled = (textBox_filePath.Text.Length > 0);
        }

        private void textBox_folderPath_TextChanged(object sender, EventArgs e)
        {
            button_okay.Enabled = (textBox_folderPath.Text.Length > 0);
        }

        private void button_okay_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            
            try
            {
                // With an empty query box the filter stays null; otherwise the text is used
                // verbatim as the where clause, with all fields requested.
                IQueryFilter queryFilter = null;
                if (textBox_query.Text.Length > 0)
                {
                    queryFilter = new QueryFilterClass();
                    queryFilter.SubFields = "*";
                    queryFilter.WhereClause = textBox_query.Text;
                }
                IJTXTransactionSet trans = m_ipTransManager.GetLoggedTransactions(queryFilter);

                if (radioButton_allTrans.Checked)
                {
                    // All-transactions mode writes the set's combined XML to the chosen file,
                    // overwriting any existing file.
                    using (StreamWriter sw = new StreamWriter(textBox_filePath.Text))
                    {
                        sw.Write(trans.XML);
                        sw.Close();
                    }
                
                }
                else
                {
                    // go through individually save out transactions
                    IJTXTransaction jtxTransaction = null;
                    while ((jtxTransaction = trans.Next()) != null)
                    {
                        // Files are named from the transaction ID, so ID 42 gives JTX42.xml in the
                        // chosen folder; an existing file of that name is overwritten.
                        string filename = "JTX" + jtxTransaction.ID.ToString() + @".xml";
                        string filepath = Path.Combine(textBox_folderPath.Text, filename);
                        using (System.IO.StreamWriter sw = new StreamWriter(filepath))
                        {
                            sw.Write(jtxTransaction.XML);
                            sw.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from querying or writing ends up here, and the dialog stays open
                // so the input can be corrected; per-transaction files written before the failure
                // remain.
                MessageBox.Show(ex.Message, Commands.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Reached only when every write succeeded.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void button_buildQuery_Click(object sender, EventArgs e)
        {
            frmQueryExpression queryExpressionForm = new frmQueryExpression();
            // Opens the transactions table by its qualified name so the query dialog builds its
            // expression against that table; the query box is replaced only when the dialog
            // returns OK.
            IFeatureWorkspace featureWorkspace = m_ipDatabase.JTXWorkspace as IFeatureWorkspace;
            queryExpressionForm.Table = featureWorkspace.OpenTable(m_ipDatabase.QualifyDatasetName(ESRI.ArcGIS.JTX.Utilities.Constants.JTX_TABLE_TRANSACTIONS));

            if (queryExpressionForm.ShowDialog(this) == DialogResult.OK)
            {
                textBox_query.Text = queryExpressionForm.WhereClause;
            }       
        }
        #endregion
    }
}
