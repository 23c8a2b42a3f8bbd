/*
 * A loading overlay with two entry points. ShowDialog opens a fresh instance that closes itself
 * after a delay and then runs a callback. StartLoading keeps one shared instance in a static field
 * and returns it on repeat calls until EndLoading clears it.
 */
using System.Collections;
using Common;
using Core.Reg;

using UnityEngine;

public class LoadingDialog : DialogBase {
    static LoadingDialog loadingPanel;

    public override DialogType DialogType {
        get { return DialogType.ShopDialog; }
    }

    public static void ShowDialog(float dismissTime, System.Action dismissCallback) {
        // Each call opens a separate instance that is not tracked in loadingPanel.
        var dialog = (LoadingDialog) DialogManager.ShowDialog(DialogType.LoadingDialog,null, DialogShowOption.STACK);
        dialog.StartAutoDismiss(dismissTime, dismissCallback);
    }

    public static LoadingDialog StartLoading() {
        if (loadingPanel != null) {
            return loadingPanel;
        }
        loadingPanel = (LoadingDialog) DialogManager.ShowDialog(DialogType.LoadingDialog, null, DialogShowOption.STACK);
        return loadingPanel;
    }

    public static void EndLoading(bool atOnce = false) {
        if (loadingPanel != null) {
            if (atOnce) {
                // atOnce destroys the GameObject immediately instead of going through Close; the
                // field is cleared in both branches so the next StartLoading opens a new instance.
                Destroy(loadingPanel.gameObject);
                loadingPanel = null;
            }
            else {
                loadingPanel.Close();
                loadingPanel = null;
            }
        }
    }

    void StartAutoDismiss(float dismissTime, System.Action dismissCallback) {
        StartCoroutine(AutoDismiss(dismissTime, dismissCallback));
    }

    IEnumerator AutoDismiss(float dismissTime, System.Action dismissCallback) {
        yield return new WaitForSeconds(dismissTime);
        // The dialog closes before the callback runs.
        Close();
        if (dismissCallback != null) {
            dismissCallback();
        }
    }
}
