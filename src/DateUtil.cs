using System;

public static class DateUtil
{
    public static DateTime FutureDay(DayOfWeek day, int hour)
    {
        DateTime today = DateTime.Today;
        int daysAhead = ((int)day - (int)today.DayOfWeek + 7) % 7;
        if (daysAhead == 0)
        {
            daysAhead = 7;
        }
        return today.AddDays(daysAhead).AddHours(hour);
    }
}
