/*
 * Sets up the stage-select layout once in Awake. First it switches the MadRootNode to a fixed
 * height, stretched for screens taller than the 1136×640 reference. Then it gathers one panel per
 * area under "Draggable", creating any missing ones from baseAreaPanel, and spaces them side by
 * side. Panels are positioned only after CreateAreaPanels has filled the list.
 */
using UnityEngine;
using MadLevelManager;
using System;
using System.Collections.Generic;

/// <summary>
/// ステージセレクト画面でエリア間のステージをスライドさせる機能u
/// </summary>
[ExecuteInEditMode]
public class MadRootNodeScale : MonoBehaviour {
    /// <summary>
    /// Public statics, so one value is shared by every instance.
    /// </summary>
    public static int manualWidth = 1136; // 横幅
    public static int manualHeight = 640; // 縦幅
    MadRootNode root; 
    public MadSprite baseAreaPanel; // エリア領域を残すスプライト
    List<GameObject> areaPanels = new List<GameObject>();

    void Awake() {
        this.root = GetComponent<MadRootNode>();
        AdjustRootScale();
        CreateAreaPanels();
        AdjustAreaPanels();
    }

    void AdjustRootScale() {
        if (!root || manualWidth <= 0 || manualHeight <= 0) return;

        int newHeight = manualHeight;
        // For a 1024×768 screen, (768·1136)/(1024·640)=1.33125, so the height becomes
        // (int)(640·1.33125)=852. Screens as wide as the reference or wider keep 640.
        float aspectRatio = (float)(Screen.height * manualWidth) / (float)(Screen.width * manualHeight);
        if (aspectRatio > 1f) newHeight = (int)(newHeight * aspectRatio);

        if (root.resizeMode != MadRootNode.ResizeMode.FixedSize) root.resizeMode = MadRootNode.ResizeMode.FixedSize;
        if (root.manualHeight != newHeight) root.manualHeight = newHeight;
        if (root.maximumHeight < int.MaxValue) root.maximumHeight = int.MaxValue;
    }
    void AdjustAreaPanels() {
        Vector3 screenAreaPanelSize = root.ScreenGlobal(1, 1);
        screenAreaPanelSize = transform.InverseTransformPoint(screenAreaPanelSize);

        for (int i = 0; i < areaPanels.Count; i++) {
            // Panel i is placed at 2·i times the x of the converted (1,1) point, so the panels are
            // evenly spaced from left to right.
            areaPanels[i].transform.localPosition = new Vector3(screenAreaPanelSize.x * 2*i, 0, 0);
            areaPanels[i].SetActive(true);
        }
    }

    void CreateAreaPanels() {
        areaPanels.Clear();
        var rootObject = GameObject.Find("Draggable");
        var areaPanelMap = new Dictionary<int, GameObject>();
        // Existing children whose names contain "Area_" are keyed by the number after the first
        // '_'. A repeated number makes Add throw, and a non-number makes int.Parse throw.
        foreach (Transform child in rootObject.transform) {
            if (child.name.Contains("Area_")) {
                var areaNumber = child.name.Split('_')[1];
                areaPanelMap.Add(int.Parse(areaNumber), child.gameObject);
            }
        }

        // Walks areas 1 to the maximum in order, so list index i holds area i+1. Children with
        // higher numbers are not added, positioned or activated.
        for (int i = 1, maxArea = MadLevelHelper.GetMaxArea(); i <= maxArea; i++) {
            Debug.Log("area " + i);
            if (areaPanelMap.ContainsKey(i)) {
                areaPanels.Add(areaPanelMap[i]);
                areaPanelMap[i].GetComponent<Area>().SetRelease(MadLevelHelper.IsReleasedArea(i));
            } else {
                MadSprite newAreaPanel = Instantiate(baseAreaPanel);

                // エリアに応じた名前のテクスチャを設定
                var area = newAreaPanel.GetComponent<Area>();
                area.title.texture = Resources.Load(string.Format("Textures/StageSelect/area_{0}", i)) as Texture2D;

                if (i >1) { // エリア名称変更対応
                    area.unreleasedTitle.texture = Resources.Load(string.Format("Textures/StageSelect/area_unreleased_{0}", i)) as Texture2D;
                }
                // 開放状態によって表示を変更
                newAreaPanel.GetComponent<Area>().SetRelease(MadLevelHelper.IsReleasedArea(i));

                newAreaPanel.transform.parent = rootObject.transform;
                // Scale is forced to 1 after parenting because assigning transform.parent keeps
                // the world scale.
                var scale = newAreaPanel.transform.localScale;
                scale.x = scale.y = scale.z = 1;
                newAreaPanel.transform.localScale = scale;
                newAreaPanel.name = "Area_" + i;
                areaPanels.Add(newAreaPanel.gameObject);
            }
        }

    }
}
