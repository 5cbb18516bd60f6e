/*
 * Runs an IProgressBarController's work on a BackgroundWorker as soon as the dialog is shown:
 * vDoPreWork, then one vDoWorkStep per bar maximum, then vDoPostWork on the UI thread. Each
 * finished step reports NrStepsDone, which the UI thread uses both as the bar value and to pick
 * the status text. Controller must be assigned before the form is shown, because its setter fixes
 * the bar maximum that bounds the loop.
 */
using ClrLib.Interfaces;
using ClrLib.Util;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace ClrLib.Controls
{
	public partial class ProgressBarUi : Form, IProgressBarUi
	{
		private IProgressBarController m_progBarController;
		private BackgroundWorker m_ProgressWorker;
		public IProgressBarController Controller
		{
			get
			{
				return m_progBarController;
			}
			set
			{
				m_progBarController = value;
				// Reads NrStepsTotal immediately, so the controller must be ready to report its
				// step count when assigned.
				ProgressMax = Controller.NrStepsTotal;
			}
		}

		private string StatusText
		{
			set
			{
				lbStatus.Text = value;
			}
		}

		private int ProgressMax
		{
			get
			{
				return pbProgress.Maximum;
			}
			set
			{
				pbProgress.Maximum = value;
			}
		}

		private int ProgressStep
		{
			set
			{
				pbProgress.Step = value;
			}
		}

		private int ProgressValue
		{
			set
			{
				pbProgress.Value = value; 
			}
		}

		[PermissionSetAttribute(SecurityAction.LinkDemand, Name = "FullTrust")]
		public ProgressBarUi(string formText)
		{
			InitializeComponent();
			Icon = ResourcesGetter.WeldavikIcon;
			Text = formText;
			StatusText = "";
			m_ProgressWorker = new BackgroundWorker();
			// Work starts from Shown, so showing the form is what starts it.
			Shown += new EventHandler(vProgressbarShown);
			// Create a background worker thread that reports progress
			m_ProgressWorker.WorkerReportsProgress = true;
			m_ProgressWorker.WorkerSupportsCancellation = false;
			m_ProgressWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
			m_ProgressWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
			// Event handler used when the background operation is complete.
			m_ProgressWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
		}

		private void AddOneStep()
		{
			pbProgress.PerformStep();
		}

		private void vProgressbarShown(object sender, EventArgs e)
		{
			m_ProgressWorker.RunWorkerAsync();
		}

		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker bw = sender as BackgroundWorker;
			if (bw == null)
				throw new ArgumentException("Given parameter is not of type BackgroundWorker.", "sender");
			Controller.vDoPreWork();
			// The loop runs exactly ProgressMax times, the NrStepsTotal captured when Controller
			// was set.
			for (int i = 0; i < ProgressMax; i++)
			{
				Controller.vDoWorkStep();
				// The step count goes out in the percentage slot; with five steps, the second
				// report carries 2, not 40.
				bw.ReportProgress(Controller.NrStepsDone);
			}
		}

		private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			int iProgress = e.ProgressPercentage;
			// The text of the step just completed, zero-based: the report after the first step
			// asks for index 0.
			lbStatus.Text = m_progBarController.sGetTextStep(iProgress - 1);
			pbProgress.Value = iProgress;
		}

		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// This runs on the UI thread after DoWork ends, whether it finished or threw. A work
			// step that threw skips the post-work, and the dialog reports Abort.
			if (e.Error != null)
			{
				DialogResult = DialogResult.Abort;
				Close();
				return;
			}
			Controller.vDoPostWork();
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
