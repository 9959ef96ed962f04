/*
 * Checks a school's grades, classes, subjects and teachers for data problems, and finds, lists or
 * rearranges timetable clashes between classes. The check methods each return an ArrayList of
 * Error objects and nest: grade checks append class checks, which append subject checks and weekly
 * period total checks, while teacher checks append period length checks and, when wtpe equals
 * WITH_TEACHER_PRD_ERRORS, period total checks. Three entry points that take an ErrMsgFrm run the
 * teacher checks and then the grade checks, clear the form, put each Error into its error or
 * warning list, keep the combined list in errList and return the number of ERROR entries.
 * checkCrashes walks every ordered pair of differently named classes and, by its mode constant,
 * lists slots where both classes have the same teacher, swaps c1's clashing period with one from
 * getRandomEmptyPrd, or calls one of three move strategies on c1's timetable. Timetables are
 * scanned as days 1 to 5 and slots 0 to 7.
 */
using SchoolTimeTable;
using System.Collections;
using System.Windows.Forms;
using System;
using System.Collections.Generic;

namespace SchoolMgt
{
    public class ErrorChecker
    {
        /// <summary>
        /// School that every check reads grades, classes and teachers from; each constructor sets
        /// it.
        /// </summary>
        private School s;
        private Grade g;
        /// <summary>
        /// Chooses whether checkTeacherErrors also runs the period total checks; compared with
        /// WITH_TEACHER_PRD_ERRORS. Defaults to WITHOUT_TEACHER_PRD_ERRORS, which leaves them off.
        /// </summary>
        private int wtpe = WITHOUT_TEACHER_PRD_ERRORS;
        /// <summary>
        /// Replaced at the end of each of the three ErrMsgFrm entry points by that run's combined
        /// list, holding errors and warnings alike.
        /// </summary>
        public ArrayList errList = new ArrayList();

        /// <summary>
        /// Leaves wtpe at WITHOUT_TEACHER_PRD_ERRORS, so checkTeacherErrors skips
        /// checkSumOfTeacherPeriods.
        /// </summary>
        public ErrorChecker(School s)
        {
            this.s = s;
        }

        /// <summary>
        /// i is only compared with WITH_TEACHER_PRD_ERRORS; any other value turns the teacher
        /// period totals off.
        /// </summary>
        public ErrorChecker(School s, int i)
        {
           this. s = s;
            wtpe = i;
        }

        public ErrorChecker(School s, Grade g, int i)
        {
            this.s = s;
            this.g = g;
            wtpe = i;
        }


        /// <summary>
        /// Walks the class's subjects in order and collects, per subject, up to three Errors built
        /// without a type argument: negative double period count, negative period count, and a
        /// missing teacher. A class with no subjects gives an empty list.
        /// </summary>
        private ArrayList findClassSubjectErrors(Class c)
        {
            ArrayList error_list = new ArrayList();
            ClassSubject cs;
            Error err;

            for (int j = 0; j < c.classSubjects.Count; j++)
            {
                cs = (ClassSubject)c.classSubjects[j];

                // Only a negative count is reported; zero double periods is accepted.
                if (!(cs.nDblPrd >= 0))
                {
                    err = new Error("Number of double periods of the subject " + cs.outSubjectID() + " in the class " + c.className.Trim() + " can not be less than zero", cs);
                    err.reason = "in the subject info window, change number of double periods to 0 or a +ve value";
                    error_list.Add(err);
                }
                

                if (!(cs.nOfPrd >= 0))
                {
                    err = new Error("Number of periods of the subject " + cs.outSubjectID() + " in the class " + c.className.Trim() + " can ont be less than zero", cs);
                    err.reason = "in the subject info window, change number of periods to 0 or a +ve value";
                    error_list.Add(err);
                }



                // Non-short-circuit | is used, so cs.teacher is compared four times even when
                // null; comparing null strings with == does not throw. The data file keeps an
                // unassigned subject's teacher as TimeTable.UNASSIGNED.
                if ((cs.teacher == null | cs.teacher == "") | cs.teacher == (FormSubjects.NO_TEACHER_ASSIGNED) | cs.teacher == TimeTable.UNASSIGNED)
                {
                    err = new Error("Teacher for the subject " + cs.outSubjectID().Trim() + " in the class " + c.className.Trim() + " should be assigned ", cs);
                    err.reason = "Assigen a teacher to the subject. To do that there should be atleast one theacher for " + cs.outSubjectID().Trim() + " in grade of the class" + c.className.Trim();
                    error_list.Add(err);
                }

            }
            return error_list;
        }


        /// <summary>
        /// For each class of g in classList order, adds a WORNING when it has no subjects, then its
        /// subject errors, then its weekly total errors. An empty class also sums to 0 periods, so
        /// checkPeriodSumOfClass reports it below 40 as well.
        /// </summary>
        public ArrayList checkClassErrors(Grade g)
        {
            ArrayList error_list = new ArrayList();
            Class  c ;
            Error err;

            for (int j = 0; j < g.classList.Count; j++)
            {
                c = (Class)g.classList[j];
               
               
                if (c.classSubjects.Count == 0)
                {
                    err = new Error("no subjects have been assigned to " + c.className.Trim(), c, Error.WORNING);
                    err.reason = "It is good to assign subjects to class";
                    error_list.Add(err);
                }



                // The per-class order in the result is the no-subject warning, then subject
                // errors, then total errors.
                error_list.AddRange(findClassSubjectErrors(c));
                error_list.AddRange(checkPeriodSumOfClass(c));

            }
            return error_list;
        }


        /// <summary>
        /// Concatenates the per-grade results in GradeList order; a school without grades yields an
        /// empty list.
        /// </summary>
        public ArrayList checkGradeErrors()
        {
            ArrayList error_list = new ArrayList();

            for (int i = 0; i < s.GradeList.Count; i++)
            {
                error_list.AddRange(checkGradeErrors((Grade)s.GradeList[i]));
            }
            return error_list;
        }


        /// <summary>
        /// Resolves the name through the school and hands the Grade to the overload below, which
        /// looks it up again by its name.
        /// </summary>
        public ArrayList checkGradeErrors(string gradeName)
        {
            return checkGradeErrors(s.getGrade(gradeName));
        }
        public ArrayList checkGradeErrors(Grade g)
        {
            
            ArrayList error_list = new ArrayList();
            // Rebinds g to the school's own grade of the same name, so the checks run on the
            // School's Grade object rather than necessarily the one passed in.
            g = s.getGrade(g.name);
            Error err;

           

            // Equality means the periods fill the whole day exactly, for example prdLen 40 and 8
            // periods give 320, and a calTimeDiff of 320 leaves nothing for an interval, which is
            // a warning only.
            if (g.prdLen * g.noPrdPerDay == Time.calTimeDiff(g.endTime, g.startTime))
            {
                err = new Error("No time for the interval can be allocated in Grade " + g.name.Trim(), g, Error.WORNING);
                err.reason = "Grades are filled from start to end of the grade";
                error_list.Add(err);
            }



            // Only a total above the day's length is reported here: with 320 of periods, a
            // calTimeDiff of 300 adds this entry, 320 adds only the warning above, and 330 adds
            // neither.
            if (!( g.prdLen * g.noPrdPerDay <= Time.calTimeDiff(g.endTime, g.startTime)))
            {
                err = new Error("Cann't allocate time for all periods during one day in Grade " + g.name.Trim(),g);
                err.reason = "you may have to change the properties of grade " + g.name.Trim() ;
                error_list.Add(err);
            }


            // Empty teacher and class lists are warnings, not errors, so they do not raise the
            // count returned by the entry points.
            if (g.TeacherList.Count == 0)
            {
                err = new Error("No teachers in Grade " + g.name.Trim() , g,Error.WORNING);
                err.reason = "Teachers should be assigned to grade";
                error_list.Add(err);
            }


            if (g.classList.Count == 0)
            {
                err = new Error("No classes in Grade " + g.name.Trim(),g,Error.WORNING);
                err.reason = "There should be some classes in the grade " + g.name;
                error_list.Add(err);
            }


            // Class results come last, after the grade level entries.
            error_list.AddRange(checkClassErrors(g));


            return error_list;
        }


        /// <summary>
        /// Walks every ExtTeacher of the school, adding WORNING entries for a teacher without
        /// grades or without subjects, then period length warnings, then period totals only when
        /// wtpe matches WITH_TEACHER_PRD_ERRORS. No teachers yields an empty list.
        /// </summary>
        public ArrayList checkTeacherErrors()
        {
            ArrayList error_list = new ArrayList();


            ExtTeacher t;
            Error err;

            for (int i = 0; i < s.ExtTeacherList.Count; i++)
            {

                t = (ExtTeacher)s.ExtTeacherList[i];

                if (t.gradeList.Count == 0)
                {
                    err = new Error(t.outTeacherName().Trim() + " has not been assigned to any Grade ", t,Error.WORNING );
                    err.reason = "Teacher is useless if not assigned to a grade ";

                    error_list.Add(err);

                }
                if (t.subList.Count == 0)
                {
                    err = new Error(t.outTeacherName().Trim() + " has not been assigned to any Subject ",t , Error.WORNING );
                    err.reason = "Teacher is useless if not assigned to any subject ";

                    error_list.Add(err);

                }

                // Runs for each teacher whatever wtpe holds.
                error_list.AddRange(checkTeacherPeriodErrors(t));

                if (wtpe == WITH_TEACHER_PRD_ERRORS) error_list.AddRange( checkSumOfTeacherPeriods(t));
            }
            return error_list;

        }


        /// <summary>
        /// Compares the number of entries in t.CPList with t.availableClassPeriods for a class.
        /// Example with 30 available: 27 allocated adds nothing, 28 to 30 add only the WORNING, and
        /// 31 adds both the ERROR and the WORNING, so the warning marks fewer than 3 spare periods.
        /// </summary>
        public ArrayList checkSumOfTeacherPeriods(ExtTeacher t)
        {
            ArrayList error_list = new ArrayList();

            Error err;
            // The first class of the school is only used to ask how many periods are available;
            // a school without classes has nothing to check.
            Class cl = null;
            // Stops at the first grade that has any class and takes its first class.
            for (int i = 0; i < s.GradeList.Count && cl == null; i++)
                if (((Grade)s.GradeList[i]).classList.Count > 0)
                    cl = (Class)((Grade)s.GradeList[i]).classList[0];
            if (cl == null) return error_list;

            // Over-allocation is the only case typed Error.ERROR, which makes it count in the
            // entry points' return value.
            if (t.availableClassPeriods(cl) < t.CPList.Count)
            {
                err = new Error("Number of allocated periods for " + t.ID.Trim() + " is higher than number of available periods ", t,Error.ERROR );
                err.reason = "Allocated = "  + t.CPList.Count + "    Available = " +  t.availableClassPeriods(cl);
                
                error_list.Add(err);

            }


            // Also true whenever the check above is, so an over-allocated teacher gets two
            // entries.
            if (t.availableClassPeriods(cl) < (t.CPList.Count + 3))
            {
                err = new Error("Number of allocated periods are higher than expected  for " + t.ID.Trim(), t, Error.WORNING);
                err.reason = "Allocated = " + t.CPList.Count + "    Available = " + t.availableClassPeriods(cl) + " ,recommended to remove some periods";
                
                error_list.Add(err);

            }


            return error_list;


        }




        /// <summary>
        /// Adds a WORNING, without setting reason, for each period in t.prdList whose
        /// Time.calTimeDiff from start to end is more than 300.
        /// </summary>
        public ArrayList checkTeacherPeriodErrors(ExtTeacher t)
        {

            ArrayList error_list = new ArrayList();


            Period prd;
            Error err;

            for (int i = 0; i < t.prdList.Count; i++)
            {
                prd = (Period)t.prdList[i];

                if (Time.calTimeDiff(prd.outEndTime(), prd.outStartTime()) > 300)
                {
                    err = new Error("Period length is too long of period"+ prd.ID.Trim(), prd,Error.WORNING );
                    
                    error_list.Add(err);

                }

            }
            return error_list;
        }

        /// <summary>
        /// Runs teacher checks for all teachers and grade checks for every grade, fills the form
        /// with image index 1 for errors and 0 for warnings, and returns only the number of
        /// Error.ERROR entries.
        /// </summary>
        public int checkAllSchoolErrors(ErrMsgFrm emf)
        {
            int no_err = 0;
            ArrayList err_list = new ArrayList();

            err_list.AddRange(checkTeacherErrors());
            err_list.AddRange(checkGradeErrors());

            // Both lists are cleared first, so the form shows only this run's results.
            emf.clearErrorList();
            emf.clearWarningList();

            Error err;
            // The same two-element array is refilled for each Error and passed to a new
            // ListViewItem as message and reason columns.
            String[] str = new String[2];
            ListViewItem lvi;
            for (int i = 0; i < err_list.Count; i++)
            {
                err = (Error)err_list[i];
                str[0] = err.errMsg;
                str[1] = err.reason;

                // Any type other than Error.ERROR, including WORNING, goes to the warning list and
                // is not counted.
                if (err.type == Error.ERROR)
                {
                    lvi = new ListViewItem(str, 1);
                    
                    
                    emf.addToErrorList(lvi);

                    no_err++;
                }
                else
                {
                    lvi = new ListViewItem(str, 0);
                    emf.addToWarningList(lvi);
                }

              
            }

            errList = err_list;
            return no_err;
        }

        /// <summary>
        /// Same flow as checkAllSchoolErrors, but the grade checks cover only the named grade while
        /// the teacher checks still cover every teacher.
        /// </summary>
        public int checkGradeAndTeacherErrors(ErrMsgFrm emf, string gradeName)
        {
            int no_err = 0;
            ArrayList err_list = new ArrayList();

            err_list.AddRange(checkTeacherErrors());
            err_list.AddRange(checkGradeErrors(gradeName));

            emf.clearErrorList();
            emf.clearWarningList();

           Error err;
            String[] str = new String[2];
            ListViewItem lvi;
            for (int i = 0; i < err_list.Count; i++)
            {
                err = (Error)err_list[i];
                str[0] = err.errMsg;
                str[1] = err.reason;

                if (err.type == Error.ERROR)
                {
                    lvi = new ListViewItem(str, 1);


                    emf.addToErrorList(lvi);

                    no_err++;
                }
                else
                {
                    lvi = new ListViewItem(str, 0);
                    emf.addToWarningList(lvi);
                }


            }

            errList = err_list;
            return no_err;

        }

       

        /// <summary>
        /// Same flow again, with the grade given as an object; checkGradeErrors(Grade) re-reads it
        /// from the school by name.
        /// </summary>
        public int checkAllSchoolGradeErrors(ErrMsgFrm emf, Grade g)
        {

            int no_err = 0;
            ArrayList err_list = new ArrayList();

            err_list.AddRange(checkTeacherErrors());
            err_list.AddRange(checkGradeErrors(g));

            emf.clearErrorList();
            emf.clearWarningList();
            Error err;
            String[] str = new String[2];
            ListViewItem lvi;
            for (int i = 0; i < err_list.Count; i++)
            {
                err = (Error)err_list[i];
                str[0] = err.errMsg;
                str[1] = err.reason;

                if (err.type == Error.ERROR)
                {
                    lvi = new ListViewItem(str, 1);
                   
                    emf.addToErrorList(lvi);


                    no_err++;
                }
                else
                {
                 
                    lvi = new ListViewItem(str, 0);
                    emf.addToWarningList(lvi);
                    
                }


            }
            errList = err_list;
            return no_err;       
        

        }
        
        /// <summary>
        /// Sums the week's periods, counting each double period as two: 10 doubles and 18 singles
        /// give 38, which fails the second test, while exactly 40 passes both. The two tests
        /// exclude each other, so at most one Error is added and both carry the same message.
        /// </summary>
        public ArrayList checkPeriodSumOfClass(Class c)
        {

            ArrayList err_list = new ArrayList();
            ClassSubject cs;
            Error err;
            int nPrds = 0;

            for ( int m = 0;m < c.classSubjects.Count;m++)
            {
                    cs = (ClassSubject)c.classSubjects[m];
                    nPrds = nPrds + cs.nDblPrd * 2 + cs.nOfPrd;
            }
                  
                   
                    if (!(nPrds <= 40))
                    {
                        err = new Error("Number of periods in class for one week " + c.className.Trim() + " is " + nPrds + " while expected number is 40",c);
                        err.reason = "Change numbers of periods in the class " + c.className.Trim();
                        err_list.Add(err);

                    }

                    if (!(nPrds >= 40))
                    {
                        err = new Error("Number of periods in class for one week " + c.className.Trim() + " is " + nPrds + " while expected number is 40", c);
                        err.reason = "Change numbers of periods in the class " + c.className.Trim();
                        err_list.Add(err);

                    }

                    return err_list;
        }

        /// <summary>
        /// Returns true when the two periods do not clash: different days, or one ends exactly
        /// where the other starts by cmpTimes equality. Taking a cmpTimes result of -1 as the first
        /// time being earlier, the four tests that return false are p1 starting inside p, p1 ending
        /// inside p, p1 containing p, and p1 inside p. Example on one day: 9:00 to 9:40 against
        /// 9:20 to 10:00 fails the first test and matches the second, so false.
        /// </summary>
        public static bool checkOverlapingsOfPeriods(Period p1,Period p)
        {
            
            Time p1_e,p1_s;
            Time p_s,p_e;

            p1_s = p1.outStartTime();
            p1_e = p1.outEndTime();

            p_s = p.outStartTime();
            p_e = p.outEndTime();

            // Periods on different days never clash.
            if (p1.day != p.day) return true;
            // Touching boundaries, such as 9:00 to 9:40 and 9:40 to 10:20, count as no clash.
            if (Time.cmpTimes(p1_s, p_e) == 0)
            {
                return true;
            }
            else if (Time.cmpTimes(p1_e, p_s) == 0)
            {
                return true;
            }

            else if (!(Time.cmpTimes(p1_s, p_s) == -1 ||
                    Time.cmpTimes(p_e, p1_s) == -1))
            {
                return false;
            }

            else if (!(Time.cmpTimes(p1_e, p_s) == -1 ||
                     Time.cmpTimes(p_e, p1_e) == -1))
            {
                return false;
            }

            else if (!(Time.cmpTimes(p1_s, p_s) == 1 ||
            Time.cmpTimes(p1_e, p_e) == -1))
            {
                return false;
            }

            else if (!(Time.cmpTimes(p1_s, p_s) == -1 ||
            Time.cmpTimes(p1_e, p_e) == 1))
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Mode values for checkCrashes's bhv; GREP and DGREP also select
        /// ckeckClassTimetableCrashes's behaviour, where DGREP, passed in VIEW mode, lists a clash
        /// instead of swapping.
        /// </summary>
        public static int VIEW = 21;
        public static int FIX = 22;
        public static int HARD_FIX = 20 ;
        public static int SFIX = 29;
        public static int  GREP = 25;
        public static int DGREP = 26;
        public static int WITH_TEACHER_PRD_ERRORS = 1;
        public static int WITHOUT_TEACHER_PRD_ERRORS = 0;

        /// <summary>
        /// Pairs every class with every class of every grade, both orders included, skipping pairs
        /// with equal names. VIEW lists clashes on the form's error list, GREP swaps clashing
        /// periods, and FIX, SFIX and HARD_FIX call a move strategy on c1 while updating progress
        /// on the main form. Other bhv values only clear the error list. Returns the number of
        /// listed clashes.
        /// </summary>
        public  int checkCrashes(ErrMsgFrm emf, int bhv)
        {
          
            Grade g1, g2;
            Class c1, c2;
            int errors= 0;
            int no = 0;
            int done = 0;
            // Keys are the two trimmed names joined in order; a pair is recorded only after
            // clashes were found, and both orders are looked up so a clash is listed once, not
            // again as (c2, c1).
            ArrayList bdon = new ArrayList(200);

            

            emf.clearErrorList();

            

            for (int i = 0; i < s.GradeList.Count ; i++)
            {
                // Restarts for each outer grade, so the secondary progress counts within the
                // current c1 grade.
                no = 0;

                // Primary progress, such as 2 / 5, is shown only in the three correction modes and
                // needs FormMainMDIForm.PROG to be set.
                if (bhv == FIX || bhv == SFIX||bhv == HARD_FIX )
                {
                   ++ done;
                    SchoolTimeTable.FormMainMDIForm.PROG.setPrimaryProgress(
                        done.ToString() + " / " + s.GradeList.Count.ToString()
                       );
                }
                   
                
                
                g1 = (Grade) s.GradeList[i];

                for (int j = 0; j < g1.classList.Count; j++)
                {
                    c1 = (Class)g1.classList[j];


                    for (int k = 0; k < s.GradeList.Count; k++)
                    {
                        g2 = (Grade)s.GradeList[k];

                        for (int l = 0; l < g2.classList.Count; l++)
                        {
                            ++no;
                            c2 = (Class)g2.classList[l];


                            // Comparing names also skips the class against itself and any class in
                            // another grade with the same name.
                            if (c1.className != c2.className && 
                                !(bdon.Contains(c1.className.Trim()+c2.className.Trim()) ||
                                bdon.Contains( c2.className.Trim() + c1.className.Trim() )) && 
                                bhv == VIEW)
                            {
                                if (ckeckClassTimetableCrashes(c1, c2,emf,DGREP,ref errors))
                                {  
                                    bdon.Add(c1.className.Trim() + c2.className.Trim());
                                }
                            }
                            else if (c1.className != c2.className && 
                                ! (bdon.Contains(c1.className.Trim() + c2.className.Trim()) ||
                                bdon.Contains(c2.className.Trim() + c1.className.Trim())) &&
                                bhv == GREP)
                            {

                                if (ckeckClassTimetableCrashes(c1, c2,emf,GREP,ref errors))
                                {
                                    // With GREP the called method never increments errors, so in
                                    // this mode checkCrashes returns 0.
                                    errors = 0;
                                        bdon.Add(c1.className.Trim() + c2.className.Trim());
                                }
                            }
                            else if (c1.className != c2.className &&
                                     bhv == FIX)
                            {
                                // The correction modes ignore bdon, so each pair is handled as
                                // (c1, c2) and again as (c2, c1), moving periods of each class in
                                // turn.
                                correctClassTimetableCrashes(c1,c2);
                                // For example 2 grades with 3 classes in g1 and 4 in g2 give 2 × 2
                                // × 3 × 4 = 48, recomputed per pair from the current two grades.
                                int total = s.GradeList.Count * s.GradeList.Count * g1.classList.Count * g2.classList.Count;
                                // no was already raised once for this pair, so the shown count
                                // advances by two per corrected pair.
                                ++no;
                                SchoolTimeTable.FormMainMDIForm.PROG.setSecondryProgress(no.ToString() + " / " + total.ToString());
                            }
                            else if (c1.className != c2.className &&
                                     bhv == HARD_FIX)
                            {
                                correctClassTimetableCrashesHARD(c1, c2);   
                                
                                int total = s.GradeList.Count * s.GradeList.Count * g1.classList.Count * g2.classList.Count;
                                ++no;
                                SchoolTimeTable.FormMainMDIForm.PROG.setSecondryProgress(no.ToString() + " / " + total.ToString());
                            
                            }
                            else if (c1.className != c2.className &&
                                     bhv == SFIX)
                            {
                                shortCorrectClassTimetableCrashes(c1, c2);

                                int total = s.GradeList.Count * s.GradeList.Count * g1.classList.Count * g2.classList.Count;
                                ++no;
                                SchoolTimeTable.FormMainMDIForm.PROG.setSecondryProgress(no.ToString() + " / " + total.ToString());
                            }

                            
                               

                        }

                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Returns the names of classes that share a teacher in the same slot with at least one
        /// differently named class; since both orders are checked, both classes of a clashing pair
        /// appear. Contains keeps each name once, in grade and class order.
        /// </summary>
        public ArrayList getClassWithCrashes()
        {
            Grade g1, g2;
            Class c1, c2;
            ArrayList classList = new ArrayList();

            for (int i = 0; i < s.GradeList.Count; i++)
            {
                g1 = (Grade)s.GradeList[i];
                for (int j = 0; j < g1.classList.Count; j++)
                {
                    c1 = (Class)g1.classList[j];

                    for (int k = 0; k < s.GradeList.Count; k++)
                    {
                        g2 = (Grade)s.GradeList[k];

                        for (int l = 0; l < g2.classList.Count; l++)
                        {
                        c2 = (Class)g2.classList[l];


                        if (c1.className != c2.className && ckeckClassTimetableCrashes(c1, c2))
                        {
                            if (! classList.Contains(c1.className)) classList.Add(c1.className);

                        }
                        }
                    }

                }
            }
            return classList;

        }
        /// <summary>
        /// Scans days 1 to 5 and slots 0 to 7 of both timetables; a clash is equal trimmed teacher
        /// IDs where c1's untrimmed ID is not TimeTable.UNASSIGNED. With GREP the clashing period
        /// is swapped with one from getRandomEmptyPrd; otherwise a message with image 2 is listed
        /// and both counters rise. Returns true only when a message was listed, so with GREP it
        /// returns false and checkCrashes adds no pair to bdon.
        /// </summary>
        private bool ckeckClassTimetableCrashes(Class c1, Class c2, ErrMsgFrm emf,int gRand,ref int errors)
        {
            Period p1,p2;
            String msg;
            int noErrors = 0;


            for (int i = 1; i < 6; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    p1 = c1.timeTable.getDay(Day.ConvToString(i)).getPeriod(j);
                    p2 = c2.timeTable.getDay(Day.ConvToString(i)).getPeriod(j);
                     if (  p1.tracherID.Trim() == p2.tracherID.Trim() && 
                            p1.tracherID != TimeTable.UNASSIGNED)
                     {

                         if (gRand == GREP)
                         {
                             ExtTeacher t1 = null;
                             ExtTeacher t2 = null;

                             // The chosen period may itself hold a teacher, which is why its
                             // teacher ID is tested before looking the teacher up.
                             Period change_prd = c1.timeTable.getRandomEmptyPrd(p1.tracherID);
                              // The clash test already required p1's ID to differ from UNASSIGNED,
                              // so this lookup always runs here.
                              if ( p1.tracherID != TimeTable.UNASSIGNED)
                                  t1 = FormMainMDIForm.school.getTeacher(p1.tracherID);

                              if (change_prd.tracherID != TimeTable.UNASSIGNED)
                                  t2 = FormMainMDIForm.school.getTeacher(change_prd.tracherID); 
                              
                             // With only t1 found, just t1's TTPrdList trades p1 for change_prd;
                             // with both found, each teacher's list trades the two periods. The
                             // swap runs after the list updates, and nothing is swapped when t1 is
                             // null.
                             if (t1 != null && t2 == null)
                             {

                                 t1.removeTTPeriod(p1);
                                 t1.TTPrdList.Add(change_prd);
                                 TimeTable.swapTeacherAndSubject(p1, change_prd);
                             
                             }
                             else if (t1 != null && t2 != null)
                             {

                                 t2.removeTTPeriod(change_prd);
                                 t2.TTPrdList.Add(p1);
                                 t1.removeTTPeriod(p1);
                                 t1.TTPrdList.Add(change_prd);
                                 
                                 

                                 TimeTable.swapTeacherAndSubject(p1, change_prd);

                             }
                         

                         }
                         else
                         {
                            
                             // Slot j is shown one-based, so slot 0 is period no: 1, and
                             // Day.outFullDay(i) names day i.
                             msg = "Classes " + c1.className + " & " 
                                        + c2.className + " Crashes on period no: " + (j + 1)
                                        + " of " + Day.outFullDay(i);

                             ListViewItem lvi = new ListViewItem(msg, 2);
                             emf.addToErrorList(lvi);

                             ++noErrors;
                             ++errors;
                         }


                     }
                }

            }
            if (noErrors == 0)
                return false;
            else
                return true;

        }

        /// <summary>
        /// Counts slots with the same clash condition as the overload above but has no side
        /// effects; true means at least one clash.
        /// </summary>
        private bool ckeckClassTimetableCrashes(Class c1, Class c2)
        {
            Period p1, p2;
            int noErrors = 0;
           

            for (int i = 1; i < 6; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    p1 = c1.timeTable.getDay(Day.ConvToString(i)).getPeriod(j);
                    p2 = c2.timeTable.getDay(Day.ConvToString(i)).getPeriod(j);

                    if (p1.tracherID.Trim() == p2.tracherID.Trim() &&
                        p1.tracherID != TimeTable.UNASSIGNED)
                    {
                        ++noErrors;
                    }
                }
            }


            if (noErrors == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Clears both lists, widens the first column, then adds one error item with image 1 for
        /// every period of every class whose teacher ID is exactly TimeTable.UNASSIGNED. Days are
        /// numbered by their position in timeTable.days plus one, and periods by index plus one.
        /// Returns the number of items added, for example 2 for a class with two unassigned
        /// periods.
        /// </summary>
        public int findUnassigndPeriods(ErrMsgFrm emf)
        {
            Grade g1;
            Class c1 ;
            Day day;
            Period period;
            
            int n_of_errors = 0;
       

                emf.clearWarningList();
                // Convert.ToInt32 rounds to the nearest integer, so a list width of 501 gives
                // 400.8 and a column width of 401.
                emf.ErrorList.Columns[0].Width = Convert.ToInt32( emf.ErrorList.Width * 0.8);
                emf.clearErrorList();

                for (int i = 0; i < s.GradeList.Count; i++)
                {
                    g1 = (Grade)s.GradeList[i];

                    for (int j = 0; j < g1.classList.Count; j++)
                    {
                        c1 = (Class)g1.classList[j];

                        for (int m = 0; m < c1.timeTable.days.Count; m++)
                        {
                            day = (Day)c1.timeTable.days[m];

                            for (int n = 0; n < day.periods.Count; n++)
                            {
                                period = day.getPeriod(n);

                                if (period.tracherID == TimeTable.UNASSIGNED)
                                {
                                    ++n_of_errors;
                                    String msg = "No teacher assigned to Period no: " + (n + 1) + " of " + (Day.outFullDay((m + 1))).Trim()  + 
                                        " of Class " + c1.className.Trim();
                                    ListViewItem lvi = new ListViewItem(msg, 1);
                                    emf.addToErrorList(lvi);

                                }
                            }

                        }
                    }
                }

                return n_of_errors;
              
            
        }
  
       
        /// <summary>
        /// For each clash of c1 with c2, tries to move c1's clashing period to another slot of the
        /// same day; if a target is blocked, first tries to move the blocking period to any slot of
        /// days 1 to 5, then retries. Setting all loop variables past their limits ends every
        /// nested loop after the first successful move, direct or after the retry. Any exception
        /// is caught and reported as a generic message box, so a failure leaves the timetable
        /// partly changed.
        /// </summary>
        private void correctClassTimetableCrashes(Class c1, Class c2)
        {

            try
            {
                Day d1;
                Period p ;

                for (int i = 1; i < 6; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        p = c1.timeTable.getDay(Day.ConvToString(i)).getPeriod(j);
                        // Each compared period is stamped with its slot index j every time the
                        // pair is scanned, before any move.
                        p.pNum = j;
                        Day day = c1.timeTable.getDay(Day.ConvToString(i));

                        Period p2 = c2.timeTable.getDay(Day.ConvToString(i)).getPeriod(j);
                        p2.pNum = j;
                        if (p.tracherID.Trim() == p2.tracherID.Trim() &&
                            p.tracherID != TimeTable.UNASSIGNED)
                        {
                            for (int x = 1; x < 6; x++)
                            {
                                // d1 is looked up from the clashing period's own day field; the x
                                // loop only repeats the same slot scan, at most five times.
                                d1 = c1.timeTable.getDay(p.day);
                                for (int y = 0; y < 8; y++)
                                {

                                    // The y scan includes y equal to j, the clashing slot itself.
                                    if (!c1.timeTable.tryToMovePeriod(ref day, j, ref d1, y))
                                    {
                                        for (int z = 1; z < 6; z++)
                                        {
                                            Day d2 = c1.timeTable.getDay(z);
                                            for (int q = 0; q < 8; q++)
                                            {
                                                // Tries to clear target slot y by moving its period
                                                // to any slot of days 1 to 5, then retries the
                                                // original move; when the retry fails the z and q
                                                // search goes on, so several periods may be moved
                                                // before a retry works or the search ends.
                                                if (c1.timeTable.tryToMovePeriod(ref d1, y, ref d2, q))
                                                {
                                                    if (c1.timeTable.tryToMovePeriod(ref day, j, ref d1, y))
                                                    {
                                                        z = 6;
                                                        q = 8;
                                                        x = 6;
                                                        y = 8;
                                                    }
                                                }
                                            }

                                        }

                                    }
                                    else
                                    {
                                        // The direct move worked; ending the x and y loops lets
                                        // the i and j scan continue, so a period moved to a later
                                        // slot of the same day is compared with c2 again when
                                        // reached.
                                        x = 6;
                                        y = 8;
                                    }
                                }
                            }



                        }

                    }

                }

            }
            catch (Exception e)
            {
                // The message names no cause; moves made before the exception stay in place.
                MessageBox.Show(FormMainMDIForm.me, "Error Occured", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

             

        }

        /// <summary>
        /// Randomized variant: for each clash, up to 40 random slots are tried to make room by
        /// moving the blocking period, and if that fails a second random move of up to 40 tries
        /// clears that slot first. The whole search repeats up to 10 times and ends at the first
        /// successful move, so run time grows with the number of clashes.
        /// </summary>
        private void correctClassTimetableCrashesHARD(Class c1, Class c2)
        {

            try
            {
                Day d1;
                Period p ;

                for (int i = 1; i < 6; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        p = c1.timeTable.getDay(Day.ConvToString(i)).getPeriod(j);
                        p.pNum = j;
                        Day day = c1.timeTable.getDay(Day.ConvToString(i));

                        Period p2 = c2.timeTable.getDay(Day.ConvToString(i)).getPeriod(j);
                        p2.pNum = j;
                        if (p.tracherID.Trim() == p2.tracherID.Trim() &&
                            p.tracherID != TimeTable.UNASSIGNED)
                        {

                            // One Random per clash supplies the random day and slot choices for
                            // this clash.
                            Random r = new Random();

                            for (int x = 0; x < 10; x++)
                            {
                            for (int z = 1; z < 6; z++)
                            {
                            
                            d1 = c1.timeTable.getDay(p.day);
                            for (int y = 0; y < 8; y++)
                            {

                                if (!c1.timeTable.tryToMovePeriod(ref day, j, ref d1, y))
                                {
                                    for (int n = 0; n < 40; n++)
                                    {

                                        // r.Next(5) + 1 gives days 1 to 5 and r.Next(8) gives
                                        // slots 0 to 7, the same ranges the scan loops use.
                                        int d = r.Next(5) + 1;
                                        int pn = r.Next(8);
                                        Day d2 = c1.timeTable.getDay(d);

                                        if (c1.timeTable.tryToMovePeriod(ref d1, y, ref d2, pn))
                                        {
                                            if (c1.timeTable.tryToMovePeriod(ref day, j, ref d1, y))
                                            {
                                                x = 10;
                                                z = 6;
                                                y = 8;
                                                // Leaves the random search and ends the x, z and y
                                                // loops, so no later round moves periods again.
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // When slot y of d1 cannot move to d2 slot pn, up to
                                            // 40 random attempts try to empty d2 slot pn; after
                                            // one succeeds, the move of d1 slot y into it is
                                            // attempted without checking its result, and the n
                                            // loop continues with a fresh random target.
                                            for (int k = 0; k < 40; k++)
                                            {
                                                int d3 = r.Next(5) + 1;
                                                int pn2 = r.Next(8);
                                                Day d4 = c1.timeTable.getDay(d3);

                                                if (c1.timeTable.tryToMovePeriod(ref d2, pn, ref d4, pn2))
                                                {
                                                    c1.timeTable.tryToMovePeriod(ref d1, y, ref d2, pn);
                                                    break;
                                                }
                                            }
                                        }


                                    }

                                }
                                else
                                {
                                    // The direct move worked; ending the x, z and y loops stops
                                    // further rounds for this clash, while the i and j scan goes
                                    // on.
                                    x = 10;
                                    z = 6;
                                    y = 8;
                                }
                            }
                            }
                            }
                        }

                    }

                }

            }
            catch(Exception e)
            {
                // No owner window is passed here, unlike the other two strategies.
                MessageBox.Show(null, "Error Occured", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Quick variant: for each clash, tries to move c1's period to each slot of the same day
        /// and stops at the first move that works.
        /// </summary>
        private void shortCorrectClassTimetableCrashes(Class c1, Class c2)
        {

            try
            {
                Day d1;
                Period p ;

                for (int i = 1; i < 6; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        p = c1.timeTable.getDay(Day.ConvToString(i)).getPeriod(j);
                        p.pNum = j;
                        Day day = c1.timeTable.getDay(Day.ConvToString(i));

                        Period p2 = c2.timeTable.getDay(Day.ConvToString(i)).getPeriod(j);
                        p2.pNum = j;
                        if (
                              p.tracherID.Trim() == p2.tracherID.Trim() &&
                              p.tracherID != TimeTable.UNASSIGNED
                              )
                        {
                            

                            // The x loop repeats the same scan of d1's slots; if no slot accepts
                            // the period, the clash stays and nothing is reported.
                            for (int x = 1; x < 6; x++)
                            {
                                d1 = c1.timeTable.getDay(p.day);
                                for (int y = 0; y < 8; y++)
                                {

                                    // Slot y may equal j, the clashing slot itself; the first move
                                    // that returns true ends both loops.
                                    if (c1.timeTable.tryToMovePeriod(ref day, j, ref d1, y))
                                    {
                                        x = 6;
                                        y = 8;
                                    }

                                }
                            }
                        }

                    }

                }

            }
            catch (Exception e)
            {
                MessageBox.Show(FormMainMDIForm.me, "Error Occured", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }



        }


    }
}
