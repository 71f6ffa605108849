/*
 * Builds a PDF performance report from the user's score and opens it in the way that suits the
 * current platform. DoPdf turns the per-phase score dictionaries into display strings and sizes a
 * single page from the table and row counts. It then draws a title and one table per phase, moving
 * down a shared y cursor that starts at the page height. The first two tables have fixed titles,
 * and later ones take their titles from the game data's phase titles. The file is written to the
 * persistent data path and opened with the Android helper, a browser-side library function on
 * WebGL, or the system URL handler elsewhere.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts;
using Newtonsoft.Json;
using UnityEngine;
using UnityAndroidOpenUrl;
using sharpPDF;
using sharpPDF.Enumerators;
using sharpPDF.pdfObjects;


public class PDFcreator : MonoBehaviour
{
    private const int headerTextSize = 10;
    private const int textSize = 8;
    private const int tablePadding = 10;
    private const int padding = 20;
    private const int leftMargin = 40;
    private const int tLeftMargin = 40;
    private const int elementWidth = 400;
    private const int scoreWidth = 100;

    private int rowHeight = 28;
    /// <summary>
    /// Vertical drawing cursor, moving down from the page top; each drawing step lowers it, so
    /// tables must be drawn in order.
    /// </summary>
    private int y;
    private Dictionary<string, string>[] phaseScores;

    public const string pdfName = "score.pdf";


    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="LibraryOpenPDF")]
     private static extern void LibraryOpenPDF(string base64);
    
    public void DoPdf(bool doOpen = true)
    {
        
        Score tabScore = UserInfo.getInstance().GetScore();
        GameData gd = GameData.GetInstance();

         int numOfPhases = 0;
         int numOfEntries = 0;
        if(tabScore.phaseScores != null){
            
            numOfPhases = tabScore.GetNumOfPhases();
            phaseScores = new Dictionary<string, string>[numOfPhases];
            numOfEntries = prepareEntries(tabScore);

        }

        //file
        pdfDocument pdf = new pdfDocument("Score","GOD",false);
        // The page height is computed before drawing so that the cursor can start at the top and
        // every table fits on the one page.
        y = calcPdfHeight(rowHeight, numOfPhases, numOfEntries);
        pdfPage page = pdf.addPage(y, 612);

        //title1
        y -= 50;
        page.addText("Performance report", leftMargin, y,predefinedFont.csHelveticaOblique, 30, new pdfColor(predefinedColor.csBlack));

        //table 1
        createScoreTable(page,1,"Protective Wear",phaseScores[0]);

        //table 2
        createScoreTable(page,2,"Avatar and shield placement",phaseScores[1]);

        //gp table
        for (int i = 2; i < numOfPhases; i++)
        {
            // Score phase i, from 2 upwards, matches gameplay phase i − 1; for example, i = 2 uses
            // titleOfPhases[0], is labelled "[Phase 1]" and is numbered table 3.
            string title = gd.titleOfPhases[i-2]+" [Phase "+ (i-1)+ "]";
            createScoreTable(page,i+1,title,phaseScores[i]);
        }

        string path = Application.persistentDataPath + "/"+pdfName;
        pdf.createPDF(path);

        if(Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // On WebGL the file system is synced so that the newly written file persists in the
            // browser.
            Application.ExternalEval ("_JS_FileSystem_Sync();");
        }

        if(doOpen)
        {
            openPDF(path);
        }
    }

    private void openPDF(string path)
    {
        if(Application.platform==RuntimePlatform.Android)
        {
            AndroidOpenUrl.OpenFile(path, "application/pdf");
        }
        else if(Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // The file is read back and handed to the library function as a Base64 string.
            LibraryOpenPDF(Convert.ToBase64String(File.ReadAllBytes(path)));
        }
        else
        {
            Application.OpenURL(path);
        }
    }

    /// <summary>
    /// Draws a title bar and, one row below it, the table. It returns the table's height and leaves
    /// y one padding below the table.
    /// </summary>
    private int createScoreTable(pdfPage page,int index, string name, Dictionary<string, string> entries)
    {
        y -= rowHeight;
        createTableTop(page,y, rowHeight, index+". "+name);

        y -= rowHeight;
        pdfTable table = new pdfTable();
        
        table.borderSize =1;
        table.borderColor = new pdfColor(predefinedColor.csBlack);
        
        //header
        table.tableHeader.addColumn(new pdfTableColumn("element", predefinedAlignment.csLeft, elementWidth));
        table.tableHeader.addColumn(new pdfTableColumn("score", predefinedAlignment.csLeft, scoreWidth));

        //rows
        foreach (string key in entries.Keys)
        {
            pdfTableRow row = table.createRow();
            row[0].columnValue = key;
            row[1].columnValue = entries[key];
            table.addRow(row);
        }

        //styles
        table.tableHeaderStyle = new pdfTableRowStyle(predefinedFont.csHelveticaBold,textSize, new pdfColor(predefinedColor.csBlack), new pdfColor(predefinedColor.csLightGray));
        table.rowStyle = new pdfTableRowStyle(predefinedFont.csHelvetica, textSize,new pdfColor(predefinedColor.csBlack),new pdfColor(predefinedColor.csWhite));

        table.cellpadding = 10;
        
        page.addTable(table, tLeftMargin, y);

        // The height is estimated as rows times rowHeight, the same assumption calcPdfHeight
        // makes, rather than measured from the rendered table.
        int tableHeight = table.rowsCount*rowHeight;

        y -= tableHeight;
        y -= padding;
        return tableHeight;
    }

    private int calcPdfHeight(int tRowHeight, int tableCount, int rowCount)
    {
        // Sums padding for each table plus three, one title row, two rows per table (title bar and
        // header) and one row per entry. For example, 3 tables and 10 entries at row height 28
        // give 120 + 28 + 168 + 280 = 596.
        return padding*(tableCount+3)+tRowHeight+tableCount*tRowHeight*2+rowCount*tRowHeight;
    }

    private void createTableTop(pdfPage page, int y, int rowHeight, string text)
    {
        predefinedColor col = predefinedColor.csGray;

        createRectWithText(page,y,rowHeight,leftMargin,503,text, predefinedFont.csHelveticaBold, new pdfColor(col));
    }

    private void createRectWithText(pdfPage page, int y,int height, int x, int width, string text, predefinedFont textStyle, pdfColor rectColor)
    {
        // The rectangle spans from y down to y − height, between x and x + width.
        page.drawRectangle(x,y,x+width,y-height, new pdfColor(predefinedColor.csBlack),rectColor);
        // The text baseline sits half a row plus 4 units below the rectangle's top, inset from the
        // left by tablePadding.
        y -= height/2+4;
        x += tablePadding;
        page.addText(text, x, y, textStyle, textSize, new pdfColor(predefinedColor.csBlack));
    }

    /// <summary>
    /// Fills phaseScores with one string dictionary per score phase and returns the total number of
    /// rows added, which is used for page sizing. Dictionary.Add throws if two elements in one
    /// phase produce the same description.
    /// </summary>
    private int prepareEntries(Score score)
    {
        int numOfEntries = 0;
        int index = 0;
        foreach (Dictionary<Score.ElementNames, float> dict in score.phaseScores)
        {
            
            phaseScores[index] = new Dictionary<string, string>();

            foreach (Score.ElementNames key in dict.Keys)
            {
                string name = score.GetElementDesc(index,key);
                
                //first table is about ppe so not to print numbers of this one
                if(index == 0)
                {
                    //add space to first table
                    name = Score.AddSpaces(name);
                    // In the first table, negative values are left out entirely and are not
                    // counted as rows.
                    if(dict[key] < 0)
                        continue;
                }

                if(key == Score.ElementNames.TotalTabScore)
                {
                    // A total of 75 is printed as "75%".
                    phaseScores[index].Add(name,dict[key]+"%");
                }
                else
                {
                    // Only values above zero show "V"; zero and negative values show "X".
                    phaseScores[index].Add(name, dict[key] > 0 ? "V" : "X");
                }

                numOfEntries ++;
            }
            index ++;
        }

        return numOfEntries;
    }
}
