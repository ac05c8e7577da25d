/*
 * Each frame, this draws the token stacks of the first locally owned unit in the HUD selection as
 * a row of icons. The row runs leftward from the bottom-right corner, and each icon has a frame
 * and the stack's first state value as a number. Clicking a hovered icon calls UseStack and
 * consumes the click. UseStack changes that state only on the server, and a client forwards the
 * same call to the server by RPC.
 */
using Fury.Database;
using Fury.Behaviors;
using Fury.Natives;
using Fury.General;
using Unit = Fury.Behaviors.Unit;

using UnityEngine;

class InventoryManager : MonoBehaviour
{
    public Texture2D FrameTexture;
    public Font OverlayFont;

    public void Update()
    {
        int tIconSize = 48;
        int tIconMargin = 7;

        // The first icon sits 30 pixels from the right edge. Each further icon moves 55 pixels
        // left (48 + 7), so on a 1024-wide screen the icons start at x = 946, 891, 836 and so on.
        int tX = Screen.width - 30 - tIconSize;
        var tHud = SimpleHUD.Instance;

        Color tNormalColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        Color tHoverColor = new Color(0.5f, 0.5f, 0.0f, 0.5f);

        var tPt = Fury.Hud.Position;
        // The HUD pointer's y is flipped against the screen height so it can be tested against the
        // top-origin rectangles built below.
        Vector2 tMousePosition = new Vector2(tPt.x, Screen.height - tPt.y);

        if (
            tHud == null ||
            tHud.Selection == null)
        {
            return;
        }

        foreach (var item in tHud.Selection) {
            if (item.Owner.IsLocal) {
                foreach (var tStack in item.Controllers.TokenController.Stacks) {
                    Rect tBounds = new Rect(tX, Screen.height - 30 - tIconSize, tIconSize, tIconSize);

                    tHud.DrawTexture(tStack.Token.Icon, tBounds, tNormalColor);
                    if (tBounds.Contains(tMousePosition)) {
                        // The frame is drawn 2 pixels larger on each side than the icon; only its
                        // colour marks hover.
                        tHud.DrawTexture(FrameTexture, new Rect(tBounds.x - 2, tBounds.y - 2, tBounds.width + 4, tBounds.height + 4), tHoverColor);
                        if (Fury.Hud.TriggerLMB) {
                            UseStack(item.Identifier, tStack.Identifier);
                            Fury.Hud.ConsumeLMB();
                        }
                    } else {
                        tHud.DrawTexture(FrameTexture, new Rect(tBounds.x - 2, tBounds.y - 2, tBounds.width + 4, tBounds.height + 4), tNormalColor);
                    }
                    tHud.DrawText("" + tStack.States[0], OverlayFont, tBounds.x + tBounds.width * 1.0f - 2, tBounds.y + tBounds.height * 1.0f, TextAnchor.LowerRight);

                    tX = tX - tIconMargin - tIconSize;
                }

                // Only the first locally owned unit in the selection is shown.
                break;
            }
        }
    }

    [RPC]
    void UseStack(int unitId, int stackId, NetworkMessageInfo info = default(NetworkMessageInfo))
    {
        if (Network.isServer) {
            var tUnit = Manager.Instance.Find<Unit>(unitId);
            // Only this machine's player owns units (the other seats are AI), so the server serves
            // its player's units alone, and no request that came from another machine.
            if (tUnit == Targetable.NULL || !tUnit.Owner.IsLocal || info.networkView != null) return;

            // Stacks are matched by their identifier, not by their position in the list.
            var tStack = tUnit.Controllers.TokenController.Stacks.First((s) => s.Identifier == stackId);
            if (tStack == null) return;

            // For equipment, state 0 works as an on/off flag: any positive value is set to 0, and
            // 0 is set to 1.
            if (tStack.Token is Equipment) {
                if (tStack.States[0] > 0) tUnit.ModifyTokenStackState(tStack, 0, 0);
                else tUnit.ModifyTokenStackState(tStack, 0, 1);
            }

            if (tStack.Token is Consumable) {
                // For consumables, state 0 is a count reduced by one and held at 0, so 3 becomes 2
                // and 0 stays 0.
                tUnit.ModifyTokenStackState(tStack, 0, (byte)System.Math.Max(0, tStack.States[0] - 1));
            }
        }

        if (Network.isClient) {
            // On a client, the same request is sent to the server, which runs the branch above.
            networkView.RPC("UseStack", RPCMode.Server, unitId, stackId);
        }
    }
}
