/*
 * Shows the login accounts other than the current user as a grid of buttons, and lets the user add
 * an account, refresh the list, switch to a listed account, or close the window. SetupWindow wires
 * the buttons, fills the user and auth labels, and builds the grid once. SetupButtonGrid rebuilds
 * the grid from LoginListener.Instance.Accounts by destroying every item and then creating new
 * ones. Each server call runs only while LoginManager is Connected; otherwise the click does
 * nothing and gives no feedback.
 */
using UnityEngine;
using EB;
using EB.Sparx;

public class MultiUidsScreen : Window {
    public GameObject buttonPrefab;

    /// <summary>
    /// Both are looked up under ButtonGridContainer in SetupWindow. SetupButtonGrid dereferences
    /// them without a null check, so both must exist in the prefab.
    /// </summary>
    UIGrid buttonGrid;
    UIScrollView buttonScrollView;

    BasicInputHandler backButton;
    BasicInputHandler newUidButton;
    BasicInputHandler refreshUidsButton;


    protected override void SetupWindow () {
        base.SetupWindow();

        this.newUidButton = Util.FindComponentUnder<BasicInputHandler>(this.gameObject, "AddUid");
        if (this.newUidButton != null)
            this.newUidButton.EventListener.onClick += SafeAction.Wrap<GameObject>(this, (btn) => {
                if (Hub.Instance.LoginManager.State == SubSystemState.Connected) {
                    Hub.Instance.LoginManager.AddUid(
                        err => {
                            if (string.IsNullOrEmpty(err)) {
                                // The grid is rebuilt only on success, and it reads the account
                                // list that LoginListener holds at that moment.
                                this.SetupButtonGrid();
                            } else {
                                EB.Debug.LogError("AddUid > {0}", err);
                            }
                        });
                }
            });
        this.refreshUidsButton = Util.FindComponentUnder<BasicInputHandler>(this.gameObject, "RefreshUids");
        if (this.refreshUidsButton != null)
            this.refreshUidsButton.EventListener.onClick += SafeAction.Wrap<GameObject>(this, (btn) => {
                if (Hub.Instance.LoginManager.State == SubSystemState.Connected) {
                    Hub.Instance.LoginManager.ListUids(
                        (err, accounts) => {
                            if (string.IsNullOrEmpty(err)) {
                                LoginListener.Instance.UpdateAccounts(accounts);
                            }
                            // The grid is rebuilt even when ListUids fails; in that case the
                            // account list is left as it was.
                            this.SetupButtonGrid();
                        });
                }
            });

        UIUtils.SetLabelContents(this.gameObject, "LabelUID", string.Format("User ID: {0}", Hub.Instance.LoginManager.LocalUserId), true);
        var authData = Hub.Instance.LoginManager.AuthData;
        // With no AuthData, the LabelAuth text stays as the prefab set it.
        if (authData != null) {
            UIUtils.SetLabelContents(this.gameObject, "LabelAuth", string.Format("Auth: {0}: {1}", authData.Authenticator.Name, authData.Email), true);
        }

        var buttonGridContainer = Util.GetObjectExactMatch(gameObject, "ButtonGridContainer");
        this.buttonGrid = Util.FindComponent<UIGrid>(buttonGridContainer);
        this.buttonScrollView = Util.FindComponent<UIScrollView>(buttonGridContainer);
        // This is the first build of the grid, done while the window is set up.
        this.SetupButtonGrid();

        this.backButton = Util.FindComponentUnder<BasicInputHandler>(this.gameObject, "BackButton");
        if (this.backButton != null)
            this.backButton.EventListener.onClick += SafeAction.Wrap<GameObject>(this, (btn) => {
                CloseWindow();
            });
    }

    /// <summary>
    /// Old items are destroyed before new ones are created. Reposition then lays out only the new
    /// children, and ResetPosition scrolls back to the start.
    /// </summary>
    void SetupButtonGrid() {
        DestroyGridItems();
        CreateGridItems();

        this.buttonGrid.Reposition();
        this.buttonScrollView.ResetPosition();
    }

    void DestroyGridItems() {
        var objects = Util.GetObjects(this.buttonGrid.gameObject);
        foreach (GameObject obj in objects) {
            // The list can include the grid's own object. It is skipped so that only the grid's
            // children are destroyed.
            if (obj == this.buttonGrid.gameObject)
                continue;
            // Destroy is deferred until the end of the frame. Detaching first removes the item
            // from the grid at once, so the Reposition in SetupButtonGrid does not lay out items
            // that are about to be destroyed.
            obj.transform.parent = null;
            UnityEngine.Object.Destroy(obj);
        }
    }

    void CreateGridItems() {
        EB.Debug.Log("Accounts: {0}", LoginListener.Instance.Accounts.Length);
        for (int i = 0; i < LoginListener.Instance.Accounts.Length; ++i) {
            var account = LoginListener.Instance.Accounts[i];
            // The current user gets no button. For example, three accounts of which one is local
            // produce two buttons.
            if (account.User.Id == Hub.Instance.LoginManager.LocalUserId)
                continue;
            var invGo = NGUITools.AddChild(this.buttonGrid.gameObject, buttonPrefab);
            // The click handler goes on the object that carries the BoxCollider, which can be a
            // child of the instance. The label is set on the instance itself.
            var col = Util.FindComponent<BoxCollider>(invGo);
            var go = col.gameObject;
            string name;
            if (account.User.HasName)
                name = account.User.Name;
            else
                name = account.User.Id.ToString();
            UIUtils.SetLabelContents(invGo, "Label", name, true);
            // This per-iteration local gives each click lambda its own account id.
            Id uid = account.User.Id;
            UIEventListener.Get(go).onClick += btn => {
                if (Hub.Instance.LoginManager.State == SubSystemState.Connected) {
                    // A failed switch is only logged; success is not handled here.
                    Hub.Instance.LoginManager.SwitchUid(uid, err => {
                        if (!string.IsNullOrEmpty(err)) {
                            EB.Debug.LogError("SwitchUid > {0}", err);
                        }
                    });
                }
            };
        }
    }
}
