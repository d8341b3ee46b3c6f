/*
 * Builds one selectable piece of the match minigame. Init picks the piece's theme from its row,
 * loads the piece mesh and a row-specific frame and shadow, and wires touch input. After that,
 * each tap is reported through OnSelected unless SetLocked(true) is in effect. Horizontal
 * placement is separate: UpdatePosition computes it from the stored slot and the row's piece
 * count.
 */
using Velterel.Constants;
using Velterel.Model;
using Velterel.View.Components;
using System;
using System.Collections.Generic;
using Velterel.View.Utils;
using Velterel.View;
using UnityEngine;

public class MatchItPieceView:BaseView
{
    /// <summary>
    /// Distance between neighbouring slots; GetPieceTargetPosition multiplies the slot index by it.
    /// </summary>
    private const float X_STEP = 5.5f;    
    
    private const string MESHES_DIR = "Meshes/MiniGames/MatchIt/Sets/";
    private const string FRAMES_DIR = "Meshes/MiniGames/MatchIt/BackPieces/";

    /// <summary>
    /// Shift applied once for each extra piece in the row; see GetPieceTargetPosition.
    /// </summary>
    private const float X_OFFSET_PER_ITEM = 2.7f;
    

    [SerializeField]
    private MeshFilter _meshFilter;

    [SerializeField]
    private MeshFilter _meshShadowFilter;
    
    [SerializeField]
    private MeshFilter _bgMeshFilter;

    /// <summary>
    /// Indexed by the row index after the two-row remap in Init, so it needs an entry for every row
    /// index that can reach it.
    /// </summary>
    [SerializeField] 
    private List<float> _bgYPosByRowIndex;

    [SerializeField] 
    private TouchDispatcher _touchDispatcher;

    /// <summary>
    /// Receives the piece index, row index, slot position and theme, in that order.
    /// </summary>
    public Action<int,int,int,MinigameMatchItModel.PieceType> OnSelected;
    
    private int _piece;
    private int _rowIndex;

    private MinigameMatchItModel.PieceType _theme;

    private Transform _hole;
    private int _position;

    private bool _locked;
    
    
    ////Public Methods
    
    public void Init(Area location, int position,int pieceIndex, int rowIndex, int frameIndex)
    {
        // The theme must be set first because GetMeshName below reads _theme.
        _theme = MinigameMatchItModel.GetPiecesTypeFor(rowIndex);

        _position = position;
        _piece = pieceIndex;
        _rowIndex = rowIndex;

        var mesh = Resources.Load<Mesh>(MESHES_DIR + GetMeshName(location, pieceIndex));
        _meshFilter.mesh = mesh;
        _touchDispatcher.OnTouched = OnTouchedHandler;

        // Only rows 1 and 2 get a hole; any existing hole is destroyed before a new one is
        // created, so repeated Init calls leave just one.
        if (_rowIndex == 1 || _rowIndex == 2)
        {
            if(_hole!=null)
                Destroy(_hole.gameObject);

            _hole = ViewUtil.Instantinate<Transform>(GamePrefabPathes.MiniGames.MatchIt.GetHolePrafabFor(frameIndex), transform);
        }

        var rowsCount = MinigameMatchItModel.GetRowsCount();
        var rowIndexToUse = rowIndex;
        // With only two rows, the second row uses row 2's frame assets and Y position instead of
        // row 1's.
        if (rowsCount == 2 && rowIndex == 1)
        {
            rowIndexToUse = 2;
        }

        var meshFrame = Resources.Load<Mesh>(FRAMES_DIR + GetFrameName(rowIndexToUse, frameIndex));
        _bgMeshFilter.mesh = meshFrame;
        _bgMeshFilter.transform.localPosition = new Vector3(_bgMeshFilter.transform.localPosition.x,_bgYPosByRowIndex[rowIndexToUse],_bgMeshFilter.transform.localPosition.z);

        // The shadow mesh has the frame's name with an "s" suffix and sits 0.02 higher on Y than
        // the frame.
        var meshFrameShadow = Resources.Load<Mesh>(FRAMES_DIR + GetFrameName(rowIndexToUse, frameIndex)+"s");
        _meshShadowFilter.mesh = meshFrameShadow;
        _meshShadowFilter.transform.localPosition = new Vector3(_meshShadowFilter.transform.localPosition.x,_bgYPosByRowIndex[rowIndexToUse]+0.02f,_meshShadowFilter.transform.localPosition.z);

    }

    public int GetPieceIndex()
    {
        return _piece;
    }

    public MinigameMatchItModel.PieceType GetTheme()
    {
        return _theme;
    }

    public void UpdatePosition(int totalPiecesCount)
    {
        transform.localPosition = GetPieceTargetPosition(_position,totalPiecesCount);
    }

    /// <summary>
    /// Example: with 3 pieces, slot 0 gives x = 0 - 2.7*2 = -5.4 and slot 2 gives 11 - 5.4 = 5.6; y
    /// and z stay 0.
    /// </summary>
    public Vector3 GetPieceTargetPosition(int position, int totalPiecesCount)
    {
        return new Vector3(position*X_STEP - (X_OFFSET_PER_ITEM*(totalPiecesCount-1)),0,0);
    }
    
    
    public void SetLocked(bool locked)
    {
        _locked = locked;        
    }
    
    ////Private Methods

    private string GetMeshName(Area location, int pieceIndex)
    {

        var set = 0;
        var color = 0;
        // Each theme maps to a set and colour pair; a theme not listed here keeps 0 and 0.
        if (_theme == MinigameMatchItModel.PieceType.Head)
        {
            set = 0;
            color = 1;
        }
        else if (_theme == MinigameMatchItModel.PieceType.Body)
        {
            set = 0;
            color = 2;
        }
        else if (_theme == MinigameMatchItModel.PieceType.Food)
        {
            set = 1;
            color = 1;
        }
        else if (_theme == MinigameMatchItModel.PieceType.Place)
        {
            set = 1;
            color = 2;
        }

        // For a Food piece with pieceIndex 3 this yields the area name followed by "_1_pair3_1".
        return location.ToString() + "_" + set + "_pair" + pieceIndex + "_" + color;
    }

    private string GetFrameName(int rowIndex, int pieceIndex)
    {
        return "Row" + rowIndex + "_" + pieceIndex;
    }

    
    /// <summary>
    /// Touch callback assigned in Init; taps are dropped while locked, otherwise the fields stored
    /// by Init are reported.
    /// </summary>
    private void OnTouchedHandler(object data, float time, int touchesCount)
    {
        if (_locked)
        { 
            return;
        }
        
        OnSelected.Invoke(_piece,_rowIndex,_position,_theme);
    }
}
