/*
 * Streams road pieces along the world z axis around a target, each piece 288 units long at z =
 * step × 288. Update recomputes the target's step, and when it changes LoadRoad keeps steps from
 * two behind to five ahead. Pieces outside that window are recycled into empty steps, and the rest
 * are cloned from a cached prefab that is loaded asynchronously the first time. RandomRoad
 * scatters the direct children of one named child of every placed piece beside the road band.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadManager : MonoBehaviour {
    public const float RoadRadius = 25;

    /// <summary>跑道距離半徑</summary>
    public const float ObjectRadius = 70;

    private Transform rootOfRoad;
    private Transform target;
    /// <summary>
    /// Maps each z step to the road piece placed there; LoadRoad keeps its keys inside the current
    /// window.
    /// </summary>
    Dictionary<int, Transform> allRoads = new Dictionary<int, Transform>();
    List<int> idsToRemove = new List<int>();

    Queue<Transform> cachedRoadPool = new Queue<Transform>();
    /// <summary>
    /// int.MinValue differs from any real step, so CheckStep sees a change on the first pass.
    /// </summary>
    int currentZStep = int.MinValue;

    GameObject roadPrefab;

    float roadRange;
    float roadLeftEdge;
    float roadRightEdge;
    float objectMinX;
    float objectMaxX;
    float objectMinZ;
    float objectMaxZ;
    Vector3 objectOffset;

    /// <summary>
    /// 設定初始化
    /// </summary>
    public void Initialize(Transform target) {
        if (target == null) {
            return;
        }
        this.target = target;
        this.rootOfRoad = this.transform;
        currentZStep = int.MinValue;
        // With these values the road band runs from x 119 to 169, objects spawn between x 49 and
        // 239, and z is drawn between 144 and -144.
        roadRange = 144;
        roadLeftEdge = roadRange - RoadRadius;
        roadRightEdge = roadRange + RoadRadius;
        objectMinX = roadLeftEdge - ObjectRadius;
        objectMaxX = roadRightEdge + ObjectRadius;
        objectMinZ = roadRange;
        objectMaxZ = -roadRange;
        Refresh();
    }

    /// <summary>
    /// 動態載入跑道
    /// </summary>
    void Update() {
        if (target == null) {
            return;
        }
        int _currentStep = CalculateZStep();
        if (CheckStep(_currentStep)) {
            LoadRoad(_currentStep);
        }
    }

    /// <summary>
    /// 刷新道路
    /// </summary>
    public void Refresh() {
        int _currentStep = CalculateZStep();
        LoadRoad(_currentStep);
    }

    /// <summary>
    /// 計算step
    /// </summary>
    int CalculateZStep() {
        // The cast applies to z before the integer division, which truncates toward zero: z 600
        // gives step 2, and z -100 gives 0, the same as z 100.
        return (int)target.position.z / 288;
    }

    /// <summary>
    /// 加載跑道
    /// </summary>
    void LoadRoad(int _currentStep) {
        // The window spans eight steps; at step 2 it keeps steps 0 through 7.
        int _lastStep = _currentStep - 2;
        int _nextStep = _currentStep + 5;

        cachedRoadPool.Clear();
        idsToRemove.Clear();

        // Keys are collected first and removed in a second loop because a Dictionary cannot be
        // modified while it is being enumerated.
        foreach (KeyValuePair<int, Transform> kvp in allRoads) {
            int _key = kvp.Key;
            if (_key < _lastStep || _key > _nextStep) {
                idsToRemove.Add(_key);
            }
        }

        foreach (int _key in idsToRemove) {
            Transform _tra;
            if (allRoads.TryGetValue(_key, out _tra)) {
                cachedRoadPool.Enqueue(_tra);
                allRoads.Remove(_key);
            }
        }

        // Missing steps take a recycled piece first, then a clone of roadPrefab once one has
        // loaded.
        for (int _zStep = _lastStep; _zStep <= _nextStep; ++_zStep) {
            if (allRoads.ContainsKey(_zStep)) {
                continue;
            }

            Transform _road = null;
            if (cachedRoadPool.Count > 0) {
                _road = cachedRoadPool.Dequeue();
            }

            if (_road != null) {
                _road.position = Vector3.forward * _zStep * 288f;
                RandomRoad(_road);
                allRoads.Add(_zStep, _road);
            } else if (roadPrefab != null) {
                GameObject _roadGO = Instantiate(roadPrefab);
                _roadGO.name = roadPrefab.name;
                _roadGO.transform.SetParent(rootOfRoad);
                _roadGO.transform.position = Vector3.forward * _zStep * 288f;
                RandomRoad(_roadGO.transform);
                allRoads.Add(_zStep, _roadGO.transform);
            } else {
                // The callback captures its own copy of _zStep, because a for loop shares one
                // variable across iterations. Each loaded piece is therefore placed at the step
                // that requested it.
                int _step = _zStep;
                // Until the first load completes roadPrefab stays null, so each missing step in
                // this pass issues its own request; the callback stores its object as roadPrefab
                // for later clones.
                XPrefabLoader.LoadPrefab(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(2028), (GameObject obj) => {
                    obj.transform.SetParent(rootOfRoad);
                    obj.transform.position = Vector3.forward * _step * 288f;
                    // The offset is read from the first loaded piece that has the named child, and
                    // CreateRandomPos subtracts it from every generated position.
                    if (objectOffset == Vector3.zero) {
                        Transform _offset = obj.transform.FindChild(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(7946));
                        if (_offset != null) {
                            objectOffset = _offset.localPosition;
                        }
                    }
                    Transform[] _transforms = obj.GetComponentsInChildren<Transform>();
                    for (int j = 0; j < _transforms.Length; ++j) {
                        Transform _trans = _transforms[j];
                        if (_trans.name.StartsWith(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(7962))) {
                            _trans.rotation = Quaternion.identity;
                        }
                    }
                    RandomRoad(obj.transform);
                    allRoads.Add(_step, obj.transform);
                    roadPrefab = obj;
                }, null);
            }
        }

        // Recording the step makes Update skip LoadRoad until the target crosses into another
        // 288-unit step.
        currentZStep = _currentStep;
    }

    /// <summary>
    /// 確認步伐
    /// </summary>
    bool CheckStep(int _currentStep) {
        return _currentStep != currentZStep;
    }

    /// <summary>
    /// 隨機道路
    /// </summary>
    public void RandomRoad(Transform target) {
        Transform _root = target.FindChild(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(2060));
        if (_root == null) {
            return;
        }
        Transform[] _transforms = _root.GetComponentsInChildren<Transform>();

        for (int i = 0; i < _transforms.Length; ++i) {
            Transform _trans = _transforms[i];
            // GetComponentsInChildren also returns _root itself and deeper descendants; only
            // direct children are moved.
            if (_trans.parent != _root) {
                continue;
            } else if (_trans.parent == _root) {
                _trans.localPosition = CreateRandomPos();
            }
        }
    }

    /// <summary>
    /// 創建隨機位置
    /// </summary>
    public Vector3 CreateRandomPos() {
        float _x = Random.Range(objectMinX, objectMaxX);
        float _z = Random.Range(objectMinZ, objectMaxZ);
        // Draws inside the road band are pushed to its nearer edge: x 130 lies past the left edge
        // but not beyond the centre 144, so it becomes 119, while 150 becomes 169; values at or
        // outside 119 and 169 are kept.
        if (_x < objectMinX) {
            _x = objectMinX;
        } else if (_x > roadLeftEdge && _x <= roadRange) {
            _x = roadLeftEdge;
        } else if (_x > roadRange && _x < roadRightEdge) {
            _x = roadRightEdge;
        } else if (_x > objectMaxX) {
            _x = objectMaxX;
        }
        return new Vector3(_x, 0, _z) - objectOffset;
    }

    /// <summary>
    /// Destroy時将所有生成的Road清理
    /// </summary>
    void OnDestroy() {
        rootOfRoad = null;
        foreach (KeyValuePair<int, Transform> kvp in allRoads) {
            Transform _value = kvp.Value;
            // Destroyed Unity objects compare equal to null, so pieces already gone are skipped.
            if (_value != null)
                Destroy(_value.gameObject);
        }
        allRoads.Clear();
        allRoads = null;
        target = null;
    }
}
