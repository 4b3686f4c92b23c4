using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;

using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

//IZ-Berichts-Befehl.
namespace NortaRa
{
  /// <summary>
  /// abstrakte Basisklasse für alle Berichts-Befehlsklassen
  /// </summary>
  public abstract class IZCommand : Command
  {
    #region Properties

    /* specifies the type of undo operation the command supports  */
    public override CommandUndoSupport UndoSupport
    {
      get
      {
        // Every derived command reports UndoController unless it overrides this.
        return CommandUndoSupport.UndoController;
      }
    }
    #endregion

    /// <summary>
    /// Daten
    /// </summary>
    /// <param name="_criteria"></param>
    /// <param name="_nRow"></param>
    /// <param name="_nClm"></param>
    /// <param name="_obj"></param>
    protected void AddObject(IZCommandCriteria _criteria, int _nRow, int _nClm, object _obj)
    {
      // The collection is created on the first AddObject, so CommandData is null until then.
      if (m_collData == null)
        m_collData = new Collection<IZCommandData>();
      IZCommandData data = new IZCommandData(_criteria, _nRow, _nClm, _obj);
      // Duplicates are not checked; if the same criteria, row and column are added twice,
      // GetObject finds the first entry.
      m_collData.Add(data);
    }

    /// <summary>
    /// A linear search on criteria (compared with ==), row and column. Returns null when nothing
    /// was added or nothing matches.
    /// </summary>
    protected object GetObject(IZCommandCriteria _criteria, int _nRow, int _nClm)
    {
      object obj = null;

      if (m_collData != null)
      {
        foreach (IZCommandData cmddata in m_collData)
        {
          if (cmddata.Criteria == _criteria && cmddata.Row == _nRow && cmddata.Column == _nClm)
          {
            return cmddata.Object;
          }
        }
      }
      return obj;
    }

    #region Constructors
    /// <summary>
    /// initialisiert einen neue Instanz der IZCommand-Klasse
    /// </summary>
    /// <param name="_workbookView">View der Arbeitsmappe. Nötig wegen Undo</param>
    /// <param name="_range">Beeinflusste Zellen</param>
    public IZCommand(WorkbookView _workbookView, IRange _range)
      : base(_workbookView.ActiveWorkbook)
    {
      // The view is kept because undo needs it; the base receives the workbook that is active at
      // construction time.
      m_workbookView = _workbookView;
      m_range = _range;
    }
    #endregion Constructors

    #region Privata Felder
    protected WorkbookView m_workbookView;
    protected IRange m_range;
    private Collection<IZCommandData> m_collData;
    #endregion
    #region Properties

    /// <summary>
    /// The setter may replace the list or set it to null; a later AddObject then starts a new
    /// collection.
    /// </summary>
    public Collection<IZCommandData> CommandData
    {
      get
      {
        return m_collData;
      }
      set { m_collData = value; }
    }
    #endregion
  }

  /// <summary>
  /// Holds one value for a criteria and cell position; every field can be changed after
  /// construction.
  /// </summary>
  public class IZCommandData
  {
    /// <summary>
    /// initialisiert einen neue Instanz der IZCommandData-Klasse
    /// </summary>
    /// <param name="_criteria"></param>
    /// <param name="_nRow"></param>
    /// <param name="_nClm"></param>
    /// <param name="_obj"></param>
    public IZCommandData(IZCommandCriteria _criteria, int _nRow, int _nClm, object _obj)
    {
      m_criteria = _criteria;
      m_nRow = _nRow;
      m_nColumn = _nClm;
      m_obj = _obj;
    }

    #region privata Felder
    private object m_obj;
    private int m_nRow;
    private int m_nColumn;
    private IZCommandCriteria m_criteria;
    #endregion

    #region Properties
    public object Object
    {
      get { return m_obj; }
      set { m_obj = value; }
    }

    public int Row
    {
      get { return m_nRow; }
      set { m_nRow = value; }
    }

    public int Column
    {
      get { return m_nColumn; }
      set { m_nColumn = value; }
    }

    public IZCommandCriteria Criteria
    {
      get { return m_criteria; }
      set { m_criteria = value; }
    }
    #endregion

  }

  /// <summary>
  /// View benötigt für Update
  /// </summary>
  public class IZCommandEventArgs : EventArgs
  {
    /// <summary>
    /// initialisiert einen neuen Instanz der IZCommandEventArgs-Klasse
    /// </summary>
    /// <param name="_command"></param>
    public IZCommandEventArgs(Command _command)
    {
      this.Command = _command;
    }

    #region Private declarations
    private Command m_command;
    #endregion

    #region properties
    public Command Command
    {
      get { return m_command; }
      set { m_command = value; }
    }
    #endregion
  }
}
