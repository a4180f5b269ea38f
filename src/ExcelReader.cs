using UnityEngine;
using System.Data.Odbc;
using System.Data;

public class ExcelReader : MonoBehaviour
{

    // The static singleton instance
    static public ExcelReader s_instance = null;

    static public ExcelReader instance
    {
        get
        {
            // If the instance has not been initialized, do it now
            if (null == s_instance)
            {
                // Searches the scene only on first use; the result is cached in s_instance
                // afterwards.
                s_instance = GameObject.FindObjectOfType(typeof(ExcelReader)) as ExcelReader;
                if (null == s_instance)
                {
                    // Only logged; callers still receive null and must check it.
                    Debug.Log("Fail to get ExcelReader Manager Instance");
                }
            }
            return s_instance;
        }
    }





    public System.Data.DataTable MenuData;
    public UILabel path;


    // Use this for initialization
    void Start()
    {
        //// 로컬 데이터에서 Excel Text 불러오기
        path.text = Application.persistentDataPath;
        readXLS(Application.persistentDataPath + "/language.xls");
    }

    // Update is called once per frame
    void Update()
    {

    }

    void readXLS(string filetoread)
    {
        string conn = "Driver={Microsoft Excel Driver (*.xls)}; DriverId=790; Dbq=" + filetoread + ";";
        OdbcConnection DbConnection = new OdbcConnection(conn);
        OdbcCommand DbCommand = new OdbcCommand();
        DbCommand.Connection = DbConnection;

        // "Sheet1$" names the first worksheet; renaming that sheet in the file makes this query
        // fail.
        string readsql = "SELECT * FROM [Sheet1$]";    // select query문은 속도가 제일 빠른 포워드 온리, 읽기 전용
        DbCommand.CommandText = readsql;
        OdbcDataReader excelreaderer;
        MenuData = new System.Data.DataTable("MenuData");

        // Overwrites the folder path Start just showed; if Open or the query throws, the label
        // stays at "Open ".
        path.text = "Open ";
        DbConnection.Open();

        excelreaderer = DbCommand.ExecuteReader();
        // Load fills the table from the forward-only reader in one pass.
        MenuData.Load(excelreaderer);  // 엑셀 읽어 오기

        excelreaderer.Close();    // select query 문 끝내기
        DbConnection.Close();  //  데이터 베이스 접속 끝내기
    }
}
