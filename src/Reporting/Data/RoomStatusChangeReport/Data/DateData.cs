/*
 * Groups line data by calendar day: DateDatas.FindOrCreate returns the entry whose date part
 * matches, or else appends a new one.
 */
using System.Collections.Generic;
using Dradavex.Common;
using System;
namespace Dradavex.Reporting.Data.RoomStatusChangeReport.Data
    {
  
    public class DateData
        {
        public DateTime DateTime {get;set; }
       
        public LineDatas Lines { get; private set; }

        public DateData(DateTime dt)
            {
            DateTime = dt;
            Lines = new LineDatas();
            }

        }

    public class DateDatas : List<DateData>
        {
       
        
        public DateData FindOrCreate(DateTime date)
            {
            // Time of day is ignored, so 08:00 and 17:30 on one day share an entry, which keeps
            // the time of the first call.
            DateData dateData = this.Find(item => item.DateTime.Date == date.Date);
                if (dateData == null)
                    {
                    dateData=new DateData(date);
                    this.Add(dateData);
                    }
                return dateData;
            }
        }
    }
