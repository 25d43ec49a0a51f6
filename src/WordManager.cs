/*
 * Handles pointer input on one letter tile and keeps the traced line in step with the selection.
 * Pressing or entering a tile either starts a path or appends to it, adding its CnPosition to
 * GameManager's shared pointsList. Each change copies that list into GameControll's pointsList and
 * resizes its line. The back-trace methods rebuild or restart the path, and MakeSmoothCurve is a
 * standalone Bézier sampler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class WordManager : MonoBehaviour, IPointerEnterHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private bool isMousePressed;
    Vector3 mousePos;
    /// <summary>
    /// CnPosition is the point this tile adds to the line; points are matched by value, so two
    /// tiles with the same CnPosition count as one point.
    /// </summary>
    public Vector3 CnPosition, Wposition;

    private struct myLine {
        public Vector3 StartPoint;
        public Vector3 EndPoint;
    };

    public void wordAnimatiionStarted() {
        transform.GetComponent<Image>().color = Color.green;
    }


    public void OnDrag(PointerEventData data)
    {
        TutCheck();
        GameControll pm = GameManager.instance.puzzleManager.GetComponent<GameControll>();
        mousePos = Camera.main.ScreenToWorldPoint(data.position);
        pm.line.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
    }

    public void OnBeginDrag(PointerEventData data)
    {
        addStartObject(data);
    }

    public void OnPointerDown(PointerEventData data)
    {
        addStartObject(data);
    }

    public void OnPointerEnter(PointerEventData data)
    {
        // Entering a tile follows the same path as a press and also hides the alert.
        addStartObject(data);
        GameManager.instance.puzzleManager.GetComponent<GameControll>().Alert.SetActive(false);
    }

    public void PlaySound(){
        AudioManager.instance.playButtonSound("generic_button tap 2");
        
    }

    private void addStartObject(PointerEventData data)
    {
        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().Play("dragAnim");
            PlaySound();

        }
        GameManager.instance.touchBegan = true;
        // With no start tile, this tile begins the path; otherwise it is appended, and either way
        // it goes into the selected container.
        if (GameManager.instance.currentSelectedObject == null)
        {
            AddStartPoint();
            GameManager.instance.addWordToSelectedContainer(gameObject);
        }
        else
        {
            //add backward point
            AddLinebackTrace();
            GameManager.instance.addWordToSelectedContainer(gameObject);
        }
    }

    public void TutCheck()
    {
        string tutStatus = PlayerPrefs.GetString("TUT1_1");
        // Tutorial hints run only until the "TUT1_1" preference holds "true": step 1 enables
        // connector "N", and step 2 on the tile named "G" enables "I" and "N".
        if (tutStatus != "true")
        {
            UILineConnector connectors = transform.parent.GetComponent<UILineConnector>();
            if (GameManager.instance.currentTutStep == 1) 
            {
                connectors.enableConnector("N");
            }
            else if (GameManager.instance.currentTutStep == 2 && gameObject.name == "G")
            {
                connectors.enableConnector("I");
                connectors.enableConnector("N");
            }

        }
    }

    public void AddStartPoint() {
        GameManager.instance.currentSelectedObject = gameObject;
        GameControll pm = GameManager.instance.puzzleManager.GetComponent<GameControll>();
        // List.Contains compares Vector3 values exactly, so a point is added at most once per
        // path.
        if (!GameManager.instance.pointsList.Contains(CnPosition)) //so no duplicates
        {
            
            pm.CheckTUT();
            TutCheck();
            pm.pointsList.Add(CnPosition);
            GameManager.instance.pointsList.Add(CnPosition);
            pm.line.positionCount = pm.pointsList.Count;
            // Only the last index is written and earlier positions keep their values; for example,
            // with three points the count becomes 3 and index 2 is set.
            pm.line.SetPosition(pm.pointsList.Count - 1, pm.pointsList[pm.pointsList.Count - 1]);
        }       
       
    }
    /// <summary>
    /// When the given object is not the start tile, this tile's point is removed from the shared
    /// list and GameControll's copy is rebuilt from it; otherwise both lists are cleared and the
    /// path restarts from this tile.
    /// </summary>
    public void RemoveLinebackTrace(GameObject linObj) {
        //hide last points based on position 
        
        if (linObj != GameManager.instance.currentSelectedObject)
        {
            GameControll pm = GameManager.instance.puzzleManager.GetComponent<GameControll>();
            GameManager.instance.pointsList.Remove(CnPosition);

            pm.pointsList.Clear();
            pm.pointsList.InsertRange(0, GameManager.instance.pointsList);
            pm.line.positionCount = pm.pointsList.Count;
            pm.line.SetPosition(pm.pointsList.Count - 1, pm.pointsList[pm.pointsList.Count - 1]);
        }
        else
        {
            //move it to first position because already in selected word container
            
            GameControll pm = GameManager.instance.puzzleManager.GetComponent<GameControll>();
            pm.pointsList.Clear();
            GameManager.instance.pointsList.Clear();
            
            AddStartPoint();

        }        

    }

    public void removeLineWhenTracedBack( List<GameObject> allWordsGobjects, GameObject linObj)
    {
        //hide last points based on position 
        if (linObj != GameManager.instance.currentSelectedObject)
        {

            GameManager.instance.pointsList.Clear();
            GameControll pm = GameManager.instance.puzzleManager.GetComponent<GameControll>();
            // The shared list is rebuilt from the given tiles in their list order, so the line
            // follows that order rather than the earlier one.
            foreach (GameObject wordObj in allWordsGobjects)
            {
                WordManager wm = wordObj.GetComponent<WordManager>();
               
                GameManager.instance.pointsList.Add(wm.CnPosition);
            }
            pm.pointsList.Clear();
            pm.pointsList.InsertRange(0, GameManager.instance.pointsList);
            pm.line.positionCount = pm.pointsList.Count;
            pm.line.SetPosition(pm.pointsList.Count - 1, pm.pointsList[pm.pointsList.Count - 1]);
          
        }
        else
        {
            //move it to first position because already in selected word container
            
            GameControll pm = GameManager.instance.puzzleManager.GetComponent<GameControll>();
            pm.pointsList.Clear();
            GameManager.instance.pointsList.Clear();
            
            AddStartPoint();

        }
    }



    public void AddLinebackTrace() {
        // The same duplicate rule as AddStartPoint applies, so tracing onto a tile already in the
        // path leaves both lists unchanged.
        if (!GameManager.instance.pointsList.Contains(CnPosition)) //so no duplicates
        {
            GameControll pm = GameManager.instance.puzzleManager.GetComponent<GameControll>();
            GameManager.instance.pointsList.Add(CnPosition);

            pm.pointsList.Clear();
            pm.pointsList.InsertRange(0, GameManager.instance.pointsList);
                pm.line.positionCount = pm.pointsList.Count;
                pm.line.SetPosition(pm.pointsList.Count - 1, pm.pointsList[pm.pointsList.Count - 1]);
            
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
    }

    /// <summary>
    /// Samples a Bézier curve whose control points are the input, using repeated linear
    /// interpolation; smoothness is raised to at least 1 and rounded. Example: 3 points with
    /// smoothness 2 give curvedLength 5, and t steps 0, 0.2 … 1 to produce 6 points that start and
    /// end on the first and last inputs.
    /// </summary>
    public static Vector3[] MakeSmoothCurve(Vector3[] arrayToCurve, float smoothness)
    {
        List<Vector3> points;
        List<Vector3> curvedPoints;
        int pointsLength = 0;
        int curvedLength = 0;

        if (smoothness < 1.0f) smoothness = 1.0f;

        pointsLength = arrayToCurve.Length;

        curvedLength = (pointsLength * Mathf.RoundToInt(smoothness)) - 1;
        // An empty input gives a capacity of -1, which the List constructor rejects with an
        // exception.
        curvedPoints = new List<Vector3>(curvedLength);

        float t = 0.0f;
        for (int pointInTimeOnCurve = 0; pointInTimeOnCurve < curvedLength + 1; pointInTimeOnCurve++)
        {
            t = Mathf.InverseLerp(0, curvedLength, pointInTimeOnCurve);

            // Each sample needs a fresh copy because the loop below overwrites points in place.
            points = new List<Vector3>(arrayToCurve);

            for (int j = pointsLength - 1; j > 0; j--)
            {
                for (int i = 0; i < j; i++)
                {
                    // Each pass shrinks the active range by one, and after the last pass points[0]
                    // holds the curve point at t.
                    points[i] = (1 - t) * points[i] + t * points[i + 1];
                }
            }

            curvedPoints.Add(points[0]);
        }

        return (curvedPoints.ToArray());
    }
}
