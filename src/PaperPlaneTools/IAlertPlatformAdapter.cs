/*
 * Contract for showing and dismissing an Alert, registering a dismiss callback and passing named
 * events.
 */
using System;

namespace PaperPlaneTools {
	public interface IAlertPlatformAdapter {
		void SetOnDismiss(Action action);
		void Show(Alert alert);
		void Dismiss();
		void HandleEvent(string name, string value);
	}
}
