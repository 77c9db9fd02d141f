using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps only the list slots near the view active while the camera is dragged, turning one slot on
/// and one off per step of slot_Grab times multiple.
/// </summary>
public class CameraDragScroll : MonoBehaviour
{
    List<GameObject> _slotObjList = new List<GameObject>();
    float slot_Grab = 0;
    Transform _cameraTrans;
    int MAX_VIEW_SLOT = 0;
    float multiple = 1f;
    float _cameraLastPos;
    /// <summary>
    /// Index of the first slot in the active window; it moves by one for every step the camera
    /// moves.
    /// </summary>
    int _lastSlotNum;   //마지막 num 보유 필요
    bool isHorizontal = true; //가로 처리여부
    Vector3 _camPos = new Vector3();

    void Awake()
    {
        _cameraTrans = transform;
    }

    /// <summary>
    /// 속이 비어있는 슬롯도 가져옵니다.
    /// </summary>
    /// <param name="_obj"></param>
    public void Set(List<GameObject> _obj, float _slot_Grab, int _maxViewSlot, bool _isHorizontal, float _multiple = 1.0f)
    {
        // Awake does not run on an object that is inactive, so the transform may still be unset
        // here.
        if (_cameraTrans == null)//콜드에서 비활성화된 오브젝트에선 awke 가 실행이 안되서 체크
        {
            _cameraTrans = transform;
        }
        _slotObjList = _obj;
        slot_Grab = _slot_Grab; //슬롯 단위
        // Three extra slots stay active beyond the visible count, e.g. 5 visible keeps slots 0 to
        // 8 on.
        MAX_VIEW_SLOT = _maxViewSlot + 3; //여유분 3슬롯 더 디스플레이 해준다.
        multiple = _multiple;
        isHorizontal = _isHorizontal;
        _lastSlotNum = 0;
        // Origin for the step counting; the camera must be placed before this is called.
        _cameraLastPos = isHorizontal ? _cameraTrans.localPosition.x : _cameraTrans.localPosition.y;
        
        for (var i = 0; i < _slotObjList.Count; i++) // 초기 슬롯을 셋팅해준다.
        {
            if (i > MAX_VIEW_SLOT)
            {
                _slotObjList[i].SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_slotObjList == null || _slotObjList.Count == 0)
        {
            return;
        }
        if (isHorizontal)
        {
            // Only scrolls forward while slots remain past the active window.
            if (_slotObjList.Count > _lastSlotNum + MAX_VIEW_SLOT)//왼쪽슬롯이 맥스슬롯보다 많아지면
            {
                if (_cameraTrans.localPosition.x >= _cameraLastPos + (slot_Grab * multiple))//전체 드래그 사이값에 따라
                {
                    // The camera is snapped to the step boundary so leftover drag is not counted
                    // twice.
                    _cameraLastPos = _cameraLastPos + (slot_Grab * multiple);//좌표값도 추가 시켜준다.
                    _camPos.x = _cameraLastPos;
                    _camPos.y = _cameraTrans.localPosition.y;
                    _cameraTrans.localPosition = _camPos;

                    // The slot two behind the window start is turned off, so the earliest slots
                    // are only turned off from the third step on.
                    if (_lastSlotNum > 1)//first 슬롯은 2까지 처리
                    {
                        _slotObjList[_lastSlotNum - 2].gameObject.SetActive(false); //최상단 슬롯은 false
                    }
                    if ((_slotObjList.Count) >= _lastSlotNum + MAX_VIEW_SLOT)
                    {
                        _slotObjList[_lastSlotNum + MAX_VIEW_SLOT].gameObject.SetActive(true); //최하단 슬롯은 true
                    }
                    _lastSlotNum++;//다음 대상을 처리해 줘야 하니까..
                }
            }
            if (_lastSlotNum > 0)
            {
                // Moving back one step before the last boundary undoes one forward step.
                if (_cameraTrans.localPosition.x < _cameraLastPos)
                {
                    _cameraLastPos = _cameraLastPos - (slot_Grab * multiple);
                    _camPos.x = _cameraTrans.localPosition.x;
                    _camPos.y = _cameraTrans.localPosition.y;
                    _cameraTrans.localPosition = _camPos;

                    if (_lastSlotNum > 1)//first 슬롯은 2까지 처리
                    {
                        _slotObjList[_lastSlotNum - 2].gameObject.SetActive(true); //최상단 슬롯 올림
                    }
                    if ((_slotObjList.Count) >= _lastSlotNum + MAX_VIEW_SLOT)
                    {
                        _slotObjList[_lastSlotNum + MAX_VIEW_SLOT - 1].gameObject.SetActive(false); //최하단 슬롯 지움
                    }
                    _lastSlotNum--;
                }
            }
        }
        else
        {
            if (_slotObjList.Count > _lastSlotNum + MAX_VIEW_SLOT)//왼쪽슬롯이 맥스슬롯보다 많아지면
            {
                // The vertical case mirrors the horizontal one, with forward meaning the camera's
                // y falls.
                if (_cameraTrans.localPosition.y <= _cameraLastPos - (slot_Grab * multiple))//전체 드래그 사이값에 따라
                {
                    _cameraLastPos = _cameraLastPos - (slot_Grab * multiple);//좌표값도 추가 시켜준다.
                    _camPos.x = _cameraTrans.localPosition.x;
                    _camPos.y = _cameraLastPos;
                    _cameraTrans.localPosition = _camPos;

                    if (_lastSlotNum > 1)//first 슬롯은 2까지 처리
                    {
                        _slotObjList[_lastSlotNum - 2].gameObject.SetActive(false); //최상단 슬롯은 false
                    }
                    if ((_slotObjList.Count) >= _lastSlotNum + MAX_VIEW_SLOT)
                    {
                        _slotObjList[_lastSlotNum + MAX_VIEW_SLOT].gameObject.SetActive(true); //최하단 슬롯은 true
                    }
                    _lastSlotNum++;//다음 대상을 처리해 줘야 하니까..
                }
            }
            if (_lastSlotNum > 0)
            {
                if (_cameraTrans.localPosition.y > _cameraLastPos)
                {
                    _cameraLastPos = _cameraLastPos + (slot_Grab * multiple);
                    _camPos.x = _cameraTrans.localPosition.x;
                    _camPos.y = _cameraTrans.localPosition.y;
                    _cameraTrans.localPosition = _camPos;

                    if (_lastSlotNum > 1)//first 슬롯은 2까지 처리
                    {
                        _slotObjList[_lastSlotNum - 2].gameObject.SetActive(true); //최상단 슬롯 올림
                    }
                    if ((_slotObjList.Count) >= _lastSlotNum + MAX_VIEW_SLOT)
                    {
                        _slotObjList[_lastSlotNum + MAX_VIEW_SLOT - 1].gameObject.SetActive(false); //최하단 슬롯 지움
                    }
                    _lastSlotNum--;
                }
            }
        }
    }
}
