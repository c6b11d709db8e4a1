#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

#endregion



// The dialogs run on the test's thread, one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]



namespace Library.Tests {
	/// <summary>
	/// Answers the modal dialogs that a call shows, from a WinForms timer that ticks inside their
	/// message loops. Each step waits until a dialog of its type is on top.
	/// </summary>
	public class Dialogs {

		private List<KeyValuePair<string, Action<Form>>> steps = new List<KeyValuePair<string, Action<Form>>>();

		/// <summary>
		/// Texts of the message boxes answered, in order
		/// </summary>
		public List<string> Messages = new List<string>();



		/// <summary>
		/// Add a step for the next dialog of type T
		/// </summary>
		public Dialogs On<T>(Action<T> act) where T : Form {
			steps.Add(new KeyValuePair<string, Action<Form>>(typeof(T).Name, form => act((T)form)));
			return this;
		}



		/// <summary>
		/// Add a step that notes the next message box's text and presses one of its buttons
		/// (Mono shows a message box as a form)
		/// </summary>
		public Dialogs Answer(string button) {
			steps.Add(new KeyValuePair<string, Action<Form>>("MessageBoxForm", form => {
				Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
				form.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
			}));
			return this;
		}



		/// <summary>
		/// Run a call with the steps; a dialog still on top after two seconds without a step is
		/// closed with Abort, so that nothing waits
		/// </summary>
		public void Run(Action call) {

			int next = 0;
			int idle = 0;
			Exception failure = null;

			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += (sender, e) => {

				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);

				if(top == null) return;

				if(next < steps.Count && failure == null && top.GetType().Name == steps[next].Key) {

					Action<Form> act = steps[next++].Value;
					idle = 0;

					// Run after the tick, so that the timer ticks on in the dialogs the step opens
					top.BeginInvoke((MethodInvoker)(() => {
						try { act(top); }
						catch(Exception x) { failure = x; }
					}));
				}
				else if(++idle > 40) {
					top.DialogResult = DialogResult.Abort;
				}
			};

			timer.Start();

			try { call(); }
			finally { timer.Dispose(); }

			if(failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
			Assert.Equal(steps.Count, next);
		}



		/// <summary>
		/// Call a dialog's private handler, where no public member leads to it
		/// </summary>
		public static void Call(Form form, string handler) {
			form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
		}



		/// <summary>
		/// The grid of a FormStringTable
		/// </summary>
		public static CtrlLedger Grid(FormStringTable form) {
			return (CtrlLedger)typeof(FormStringTable).GetField("GridTable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}
	}
}
