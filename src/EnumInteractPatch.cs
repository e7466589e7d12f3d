/// <summary>
/// Gives fixed integer identifiers to a set of interaction entries, and every member after None
/// carries an EnumName attribute whose text is one of four Chinese labels: 逻辑参数 ("logic
/// parameter"), 设置动画 ("set animation"), and 隐藏显示NPC or 显示隐藏NPC (both "hide/show NPC", with the
/// words in opposite order). Every value is written out explicitly, and each member name is
/// EnumInteractPatch followed by the digits of its own value. Declaration order therefore has no
/// effect on any number, even where the file is not in numeric order. Values range from 0 to
/// 5285747 and are grouped into numeric runs that mostly share a label.
/// </summary>
public enum EnumInteractPatch
{
	/// <summary>
	/// None takes the implicit value 0 and is the only member without an EnumName label, so it is
	/// also what default(EnumInteractPatch) and an unassigned field of this type hold.
	/// </summary>
	None,
	/// <summary>
	/// Values 1 through 81 fall in runs by tens (1–4, 11–12, 21–22, 31–34, 41, 51–53, 61–65, 71–73,
	/// 81), and all of them are labelled 逻辑参数. Numbers between the runs, such as 5 or 13, are not
	/// members, so casting them gives an unnamed value for which Enum.IsDefined returns false.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch1 = 1,
	[EnumName("逻辑参数")]
	EnumInteractPatch2 = 2,
	[EnumName("逻辑参数")]
	EnumInteractPatch3 = 3,
	[EnumName("逻辑参数")]
	EnumInteractPatch4 = 4,
	/// <summary>
	/// Each name's suffix equals its value, and C# rejects duplicate names, so no two members can
	/// share a number while this holds. A new entry should keep the two in step, as in
	/// EnumInteractPatch415 = 415.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch11 = 11,
	[EnumName("逻辑参数")]
	EnumInteractPatch12 = 12,
	[EnumName("逻辑参数")]
	EnumInteractPatch21 = 21,
	[EnumName("逻辑参数")]
	EnumInteractPatch22 = 22,
	[EnumName("逻辑参数")]
	EnumInteractPatch31 = 31,
	[EnumName("逻辑参数")]
	EnumInteractPatch32 = 32,
	[EnumName("逻辑参数")]
	EnumInteractPatch33 = 33,
	[EnumName("逻辑参数")]
	EnumInteractPatch34 = 34,
	[EnumName("逻辑参数")]
	EnumInteractPatch41 = 41,
	[EnumName("逻辑参数")]
	EnumInteractPatch51 = 51,
	[EnumName("逻辑参数")]
	EnumInteractPatch52 = 52,
	[EnumName("逻辑参数")]
	EnumInteractPatch53 = 53,
	[EnumName("逻辑参数")]
	EnumInteractPatch61 = 61,
	[EnumName("逻辑参数")]
	EnumInteractPatch62 = 62,
	[EnumName("逻辑参数")]
	EnumInteractPatch63 = 63,
	[EnumName("逻辑参数")]
	EnumInteractPatch64 = 64,
	[EnumName("逻辑参数")]
	EnumInteractPatch65 = 65,
	[EnumName("逻辑参数")]
	EnumInteractPatch71 = 71,
	[EnumName("逻辑参数")]
	EnumInteractPatch72 = 72,
	[EnumName("逻辑参数")]
	EnumInteractPatch73 = 73,
	[EnumName("逻辑参数")]
	EnumInteractPatch81 = 81,
	[EnumName("逻辑参数")]
	EnumInteractPatch171 = 171,
	[EnumName("逻辑参数")]
	EnumInteractPatch173 = 173,
	[EnumName("逻辑参数")]
	EnumInteractPatch174 = 174,
	[EnumName("逻辑参数")]
	EnumInteractPatch175 = 175,
	/// <summary>
	/// Declaration order departs from numeric order here: 190 and 192 come before 180, and 91
	/// follows them. Since every value is explicit, nothing changes numerically. Enum.GetValues
	/// sorts by value, so it lists 81, 91, 171, 173, 174, 175, 180, 190, 192, not this source
	/// order.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch190 = 190,
	[EnumName("逻辑参数")]
	EnumInteractPatch192 = 192,
	[EnumName("逻辑参数")]
	EnumInteractPatch180 = 180,
	[EnumName("逻辑参数")]
	EnumInteractPatch91 = 91,
	[EnumName("逻辑参数")]
	EnumInteractPatch300 = 300,
	[EnumName("逻辑参数")]
	EnumInteractPatch301 = 301,
	[EnumName("逻辑参数")]
	EnumInteractPatch302 = 302,
	/// <summary>
	/// 400–402 and 410–415 are two separate 逻辑参数 runs; 403 to 409 are not members.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch400 = 400,
	[EnumName("逻辑参数")]
	EnumInteractPatch401 = 401,
	[EnumName("逻辑参数")]
	EnumInteractPatch402 = 402,
	[EnumName("逻辑参数")]
	EnumInteractPatch410 = 410,
	[EnumName("逻辑参数")]
	EnumInteractPatch411 = 411,
	[EnumName("逻辑参数")]
	EnumInteractPatch412 = 412,
	[EnumName("逻辑参数")]
	EnumInteractPatch413 = 413,
	[EnumName("逻辑参数")]
	EnumInteractPatch414 = 414,
	[EnumName("逻辑参数")]
	EnumInteractPatch415 = 415,
	/// <summary>
	/// 600 and 601 use 隐藏显示NPC and 602 uses 设置动画, the first entries here not labelled 逻辑参数; 603
	/// goes back to 逻辑参数.
	/// </summary>
	[EnumName("隐藏显示NPC")]
	EnumInteractPatch600 = 600,
	[EnumName("隐藏显示NPC")]
	EnumInteractPatch601 = 601,
	[EnumName("设置动画")]
	EnumInteractPatch602 = 602,
	[EnumName("逻辑参数")]
	EnumInteractPatch603 = 603,
	[EnumName("逻辑参数")]
	EnumInteractPatch610 = 610,
	[EnumName("逻辑参数")]
	EnumInteractPatch620 = 620,
	[EnumName("逻辑参数")]
	EnumInteractPatch621 = 621,
	[EnumName("逻辑参数")]
	EnumInteractPatch622 = 622,
	[EnumName("逻辑参数")]
	EnumInteractPatch623 = 623,
	[EnumName("逻辑参数")]
	EnumInteractPatch624 = 624,
	/// <summary>
	/// 700–717 form an unbroken run; within it only 704, 705 and 706 carry 设置动画, and the rest are
	/// 逻辑参数.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch700 = 700,
	[EnumName("逻辑参数")]
	EnumInteractPatch701 = 701,
	[EnumName("逻辑参数")]
	EnumInteractPatch702 = 702,
	[EnumName("逻辑参数")]
	EnumInteractPatch703 = 703,
	[EnumName("设置动画")]
	EnumInteractPatch704 = 704,
	[EnumName("设置动画")]
	EnumInteractPatch705 = 705,
	[EnumName("设置动画")]
	EnumInteractPatch706 = 706,
	[EnumName("逻辑参数")]
	EnumInteractPatch707 = 707,
	[EnumName("逻辑参数")]
	EnumInteractPatch708 = 708,
	[EnumName("逻辑参数")]
	EnumInteractPatch709 = 709,
	[EnumName("逻辑参数")]
	EnumInteractPatch710 = 710,
	[EnumName("逻辑参数")]
	EnumInteractPatch711 = 711,
	[EnumName("逻辑参数")]
	EnumInteractPatch712 = 712,
	[EnumName("逻辑参数")]
	EnumInteractPatch713 = 713,
	[EnumName("逻辑参数")]
	EnumInteractPatch714 = 714,
	[EnumName("逻辑参数")]
	EnumInteractPatch715 = 715,
	[EnumName("逻辑参数")]
	EnumInteractPatch716 = 716,
	[EnumName("逻辑参数")]
	EnumInteractPatch717 = 717,
	/// <summary>
	/// 10900–10904 begin and end with 隐藏显示NPC (10900 and 10904) and hold three 设置动画 entries,
	/// 10901–10903, in between.
	/// </summary>
	[EnumName("隐藏显示NPC")]
	EnumInteractPatch10900 = 10900,
	[EnumName("设置动画")]
	EnumInteractPatch10901 = 10901,
	[EnumName("设置动画")]
	EnumInteractPatch10902 = 10902,
	[EnumName("设置动画")]
	EnumInteractPatch10903 = 10903,
	[EnumName("隐藏显示NPC")]
	EnumInteractPatch10904 = 10904,
	/// <summary>
	/// 507507–507510 are four consecutive 逻辑参数 values, declared between the 109xx run and the
	/// 221xxx run.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch507507 = 507507,
	[EnumName("逻辑参数")]
	EnumInteractPatch507508 = 507508,
	[EnumName("逻辑参数")]
	EnumInteractPatch507509 = 507509,
	[EnumName("逻辑参数")]
	EnumInteractPatch507510 = 507510,
	/// <summary>
	/// From 221001 to 221040 the labels repeat in blocks of five: two 逻辑参数 followed by three 设置动画.
	/// To find a label in that range, take (value − 221001) mod 5: remainders 0 and 1 give 逻辑参数,
	/// and 2 to 4 give 设置动画. For example, 221033 gives 32 mod 5 = 2, which matches its 设置动画 tag.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch221001 = 221001,
	[EnumName("逻辑参数")]
	EnumInteractPatch221002 = 221002,
	[EnumName("设置动画")]
	EnumInteractPatch221003 = 221003,
	[EnumName("设置动画")]
	EnumInteractPatch221004 = 221004,
	[EnumName("设置动画")]
	EnumInteractPatch221005 = 221005,
	[EnumName("逻辑参数")]
	EnumInteractPatch221006 = 221006,
	[EnumName("逻辑参数")]
	EnumInteractPatch221007 = 221007,
	[EnumName("设置动画")]
	EnumInteractPatch221008 = 221008,
	[EnumName("设置动画")]
	EnumInteractPatch221009 = 221009,
	[EnumName("设置动画")]
	EnumInteractPatch221010 = 221010,
	[EnumName("逻辑参数")]
	EnumInteractPatch221011 = 221011,
	[EnumName("逻辑参数")]
	EnumInteractPatch221012 = 221012,
	[EnumName("设置动画")]
	EnumInteractPatch221013 = 221013,
	[EnumName("设置动画")]
	EnumInteractPatch221014 = 221014,
	[EnumName("设置动画")]
	EnumInteractPatch221015 = 221015,
	[EnumName("逻辑参数")]
	EnumInteractPatch221016 = 221016,
	[EnumName("逻辑参数")]
	EnumInteractPatch221017 = 221017,
	[EnumName("设置动画")]
	EnumInteractPatch221018 = 221018,
	[EnumName("设置动画")]
	EnumInteractPatch221019 = 221019,
	[EnumName("设置动画")]
	EnumInteractPatch221020 = 221020,
	[EnumName("逻辑参数")]
	EnumInteractPatch221021 = 221021,
	[EnumName("逻辑参数")]
	EnumInteractPatch221022 = 221022,
	[EnumName("设置动画")]
	EnumInteractPatch221023 = 221023,
	[EnumName("设置动画")]
	EnumInteractPatch221024 = 221024,
	[EnumName("设置动画")]
	EnumInteractPatch221025 = 221025,
	[EnumName("逻辑参数")]
	EnumInteractPatch221026 = 221026,
	[EnumName("逻辑参数")]
	EnumInteractPatch221027 = 221027,
	[EnumName("设置动画")]
	EnumInteractPatch221028 = 221028,
	[EnumName("设置动画")]
	EnumInteractPatch221029 = 221029,
	[EnumName("设置动画")]
	EnumInteractPatch221030 = 221030,
	[EnumName("逻辑参数")]
	EnumInteractPatch221031 = 221031,
	[EnumName("逻辑参数")]
	EnumInteractPatch221032 = 221032,
	[EnumName("设置动画")]
	EnumInteractPatch221033 = 221033,
	[EnumName("设置动画")]
	EnumInteractPatch221034 = 221034,
	[EnumName("设置动画")]
	EnumInteractPatch221035 = 221035,
	[EnumName("逻辑参数")]
	EnumInteractPatch221036 = 221036,
	[EnumName("逻辑参数")]
	EnumInteractPatch221037 = 221037,
	[EnumName("设置动画")]
	EnumInteractPatch221038 = 221038,
	[EnumName("设置动画")]
	EnumInteractPatch221039 = 221039,
	[EnumName("设置动画")]
	EnumInteractPatch221040 = 221040,
	/// <summary>
	/// The five-step rhythm breaks here: 221041 through 221044 are four 逻辑参数 in a row before
	/// 221045–221047 return to 设置动画. The modulo rule above therefore does not hold from 221041 on;
	/// 221048 would give remainder 2 yet is labelled 逻辑参数.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch221041 = 221041,
	[EnumName("逻辑参数")]
	EnumInteractPatch221042 = 221042,
	[EnumName("逻辑参数")]
	EnumInteractPatch221043 = 221043,
	[EnumName("逻辑参数")]
	EnumInteractPatch221044 = 221044,
	[EnumName("设置动画")]
	EnumInteractPatch221045 = 221045,
	[EnumName("设置动画")]
	EnumInteractPatch221046 = 221046,
	[EnumName("设置动画")]
	EnumInteractPatch221047 = 221047,
	/// <summary>
	/// Each seven-digit value beginning with 22 is 2,000,000 plus an existing six-digit member and
	/// carries that member's label. For example, 2221043 = 2,000,000 + 221043, and 2221043–2221047
	/// repeat the two 逻辑参数 then three 设置动画 of 221043–221047. The same offset appears later for
	/// 2222018–2222019, 2223013–2223014, 2224224–2224227 and 2225020–2225021.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch2221043 = 2221043,
	[EnumName("逻辑参数")]
	EnumInteractPatch2221044 = 2221044,
	[EnumName("设置动画")]
	EnumInteractPatch2221045 = 2221045,
	[EnumName("设置动画")]
	EnumInteractPatch2221046 = 2221046,
	[EnumName("设置动画")]
	EnumInteractPatch2221047 = 2221047,
	/// <summary>
	/// 221048–221057 continue the 221xxx series after the 2221043 block. Labels again come as pairs
	/// then triples: 221048–221049 and 221053–221054 are 逻辑参数, while 221050–221052 and
	/// 221055–221057 are 设置动画.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch221048 = 221048,
	[EnumName("逻辑参数")]
	EnumInteractPatch221049 = 221049,
	[EnumName("设置动画")]
	EnumInteractPatch221050 = 221050,
	[EnumName("设置动画")]
	EnumInteractPatch221051 = 221051,
	[EnumName("设置动画")]
	EnumInteractPatch221052 = 221052,
	[EnumName("逻辑参数")]
	EnumInteractPatch221053 = 221053,
	[EnumName("逻辑参数")]
	EnumInteractPatch221054 = 221054,
	[EnumName("设置动画")]
	EnumInteractPatch221055 = 221055,
	[EnumName("设置动画")]
	EnumInteractPatch221056 = 221056,
	[EnumName("设置动画")]
	EnumInteractPatch221057 = 221057,
	/// <summary>
	/// Every entry from 222001 through 225099 uses 逻辑参数 alone. Each of these blocks closes with a
	/// member ending in 99 (222098 and 222099, 223099, 224099, 224299, 225099), declared after that
	/// block's 2,000,000-offset entries.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch222001 = 222001,
	[EnumName("逻辑参数")]
	EnumInteractPatch222002 = 222002,
	[EnumName("逻辑参数")]
	EnumInteractPatch222003 = 222003,
	[EnumName("逻辑参数")]
	EnumInteractPatch222004 = 222004,
	[EnumName("逻辑参数")]
	EnumInteractPatch222005 = 222005,
	[EnumName("逻辑参数")]
	EnumInteractPatch222006 = 222006,
	[EnumName("逻辑参数")]
	EnumInteractPatch222007 = 222007,
	[EnumName("逻辑参数")]
	EnumInteractPatch222008 = 222008,
	[EnumName("逻辑参数")]
	EnumInteractPatch222009 = 222009,
	[EnumName("逻辑参数")]
	EnumInteractPatch222010 = 222010,
	[EnumName("逻辑参数")]
	EnumInteractPatch222011 = 222011,
	[EnumName("逻辑参数")]
	EnumInteractPatch222012 = 222012,
	[EnumName("逻辑参数")]
	EnumInteractPatch222013 = 222013,
	[EnumName("逻辑参数")]
	EnumInteractPatch222014 = 222014,
	[EnumName("逻辑参数")]
	EnumInteractPatch222015 = 222015,
	[EnumName("逻辑参数")]
	EnumInteractPatch222016 = 222016,
	[EnumName("逻辑参数")]
	EnumInteractPatch222017 = 222017,
	[EnumName("逻辑参数")]
	EnumInteractPatch222018 = 222018,
	[EnumName("逻辑参数")]
	EnumInteractPatch222019 = 222019,
	[EnumName("逻辑参数")]
	EnumInteractPatch2222018 = 2222018,
	[EnumName("逻辑参数")]
	EnumInteractPatch2222019 = 2222019,
	[EnumName("逻辑参数")]
	EnumInteractPatch222098 = 222098,
	[EnumName("逻辑参数")]
	EnumInteractPatch222099 = 222099,
	/// <summary>
	/// 223001–223010 are consecutive, and the run then jumps to 223013 and 223014, so 223011 and
	/// 223012 are not members.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch223001 = 223001,
	[EnumName("逻辑参数")]
	EnumInteractPatch223002 = 223002,
	[EnumName("逻辑参数")]
	EnumInteractPatch223003 = 223003,
	[EnumName("逻辑参数")]
	EnumInteractPatch223004 = 223004,
	[EnumName("逻辑参数")]
	EnumInteractPatch223005 = 223005,
	[EnumName("逻辑参数")]
	EnumInteractPatch223006 = 223006,
	[EnumName("逻辑参数")]
	EnumInteractPatch223007 = 223007,
	[EnumName("逻辑参数")]
	EnumInteractPatch223008 = 223008,
	[EnumName("逻辑参数")]
	EnumInteractPatch223009 = 223009,
	[EnumName("逻辑参数")]
	EnumInteractPatch223010 = 223010,
	[EnumName("逻辑参数")]
	EnumInteractPatch223013 = 223013,
	[EnumName("逻辑参数")]
	EnumInteractPatch223014 = 223014,
	[EnumName("逻辑参数")]
	EnumInteractPatch2223013 = 2223013,
	[EnumName("逻辑参数")]
	EnumInteractPatch2223014 = 2223014,
	[EnumName("逻辑参数")]
	EnumInteractPatch223099 = 223099,
	[EnumName("逻辑参数")]
	EnumInteractPatch224001 = 224001,
	[EnumName("逻辑参数")]
	EnumInteractPatch224002 = 224002,
	[EnumName("逻辑参数")]
	EnumInteractPatch224003 = 224003,
	[EnumName("逻辑参数")]
	EnumInteractPatch224004 = 224004,
	[EnumName("逻辑参数")]
	EnumInteractPatch224005 = 224005,
	[EnumName("逻辑参数")]
	EnumInteractPatch224006 = 224006,
	[EnumName("逻辑参数")]
	EnumInteractPatch224007 = 224007,
	[EnumName("逻辑参数")]
	EnumInteractPatch224008 = 224008,
	[EnumName("逻辑参数")]
	EnumInteractPatch224009 = 224009,
	[EnumName("逻辑参数")]
	EnumInteractPatch224010 = 224010,
	[EnumName("逻辑参数")]
	EnumInteractPatch224011 = 224011,
	[EnumName("逻辑参数")]
	EnumInteractPatch224012 = 224012,
	[EnumName("逻辑参数")]
	EnumInteractPatch224013 = 224013,
	[EnumName("逻辑参数")]
	EnumInteractPatch224014 = 224014,
	[EnumName("逻辑参数")]
	EnumInteractPatch224015 = 224015,
	[EnumName("逻辑参数")]
	EnumInteractPatch224016 = 224016,
	[EnumName("逻辑参数")]
	EnumInteractPatch224017 = 224017,
	[EnumName("逻辑参数")]
	EnumInteractPatch224018 = 224018,
	[EnumName("逻辑参数")]
	EnumInteractPatch224019 = 224019,
	[EnumName("逻辑参数")]
	EnumInteractPatch224020 = 224020,
	[EnumName("逻辑参数")]
	EnumInteractPatch224021 = 224021,
	[EnumName("逻辑参数")]
	EnumInteractPatch224022 = 224022,
	[EnumName("逻辑参数")]
	EnumInteractPatch224023 = 224023,
	[EnumName("逻辑参数")]
	EnumInteractPatch224099 = 224099,
	/// <summary>
	/// 224201–224227 form a second 224 range, separate from 224001–224023; each range has its own
	/// closing member, 224099 and 224299.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch224201 = 224201,
	[EnumName("逻辑参数")]
	EnumInteractPatch224202 = 224202,
	[EnumName("逻辑参数")]
	EnumInteractPatch224203 = 224203,
	[EnumName("逻辑参数")]
	EnumInteractPatch224204 = 224204,
	[EnumName("逻辑参数")]
	EnumInteractPatch224205 = 224205,
	[EnumName("逻辑参数")]
	EnumInteractPatch224206 = 224206,
	[EnumName("逻辑参数")]
	EnumInteractPatch224207 = 224207,
	[EnumName("逻辑参数")]
	EnumInteractPatch224208 = 224208,
	[EnumName("逻辑参数")]
	EnumInteractPatch224209 = 224209,
	[EnumName("逻辑参数")]
	EnumInteractPatch224210 = 224210,
	[EnumName("逻辑参数")]
	EnumInteractPatch224211 = 224211,
	[EnumName("逻辑参数")]
	EnumInteractPatch224212 = 224212,
	[EnumName("逻辑参数")]
	EnumInteractPatch224213 = 224213,
	[EnumName("逻辑参数")]
	EnumInteractPatch224214 = 224214,
	[EnumName("逻辑参数")]
	EnumInteractPatch224215 = 224215,
	[EnumName("逻辑参数")]
	EnumInteractPatch224216 = 224216,
	[EnumName("逻辑参数")]
	EnumInteractPatch224217 = 224217,
	[EnumName("逻辑参数")]
	EnumInteractPatch224218 = 224218,
	[EnumName("逻辑参数")]
	EnumInteractPatch224219 = 224219,
	[EnumName("逻辑参数")]
	EnumInteractPatch224220 = 224220,
	[EnumName("逻辑参数")]
	EnumInteractPatch224221 = 224221,
	[EnumName("逻辑参数")]
	EnumInteractPatch224222 = 224222,
	[EnumName("逻辑参数")]
	EnumInteractPatch224223 = 224223,
	[EnumName("逻辑参数")]
	EnumInteractPatch224224 = 224224,
	[EnumName("逻辑参数")]
	EnumInteractPatch224225 = 224225,
	[EnumName("逻辑参数")]
	EnumInteractPatch224226 = 224226,
	[EnumName("逻辑参数")]
	EnumInteractPatch224227 = 224227,
	[EnumName("逻辑参数")]
	EnumInteractPatch2224224 = 2224224,
	[EnumName("逻辑参数")]
	EnumInteractPatch2224225 = 2224225,
	[EnumName("逻辑参数")]
	EnumInteractPatch2224226 = 2224226,
	[EnumName("逻辑参数")]
	EnumInteractPatch2224227 = 2224227,
	[EnumName("逻辑参数")]
	EnumInteractPatch224299 = 224299,
	/// <summary>
	/// This block starts at 225000, not at 001 like the other 22x blocks. After 225017 it continues
	/// at 225020, so 225018 and 225019 are not members.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch225000 = 225000,
	[EnumName("逻辑参数")]
	EnumInteractPatch225001 = 225001,
	[EnumName("逻辑参数")]
	EnumInteractPatch225002 = 225002,
	[EnumName("逻辑参数")]
	EnumInteractPatch225003 = 225003,
	[EnumName("逻辑参数")]
	EnumInteractPatch225004 = 225004,
	[EnumName("逻辑参数")]
	EnumInteractPatch225005 = 225005,
	[EnumName("逻辑参数")]
	EnumInteractPatch225006 = 225006,
	[EnumName("逻辑参数")]
	EnumInteractPatch225007 = 225007,
	[EnumName("逻辑参数")]
	EnumInteractPatch225008 = 225008,
	[EnumName("逻辑参数")]
	EnumInteractPatch225009 = 225009,
	[EnumName("逻辑参数")]
	EnumInteractPatch225010 = 225010,
	[EnumName("逻辑参数")]
	EnumInteractPatch225011 = 225011,
	[EnumName("逻辑参数")]
	EnumInteractPatch225012 = 225012,
	[EnumName("逻辑参数")]
	EnumInteractPatch225013 = 225013,
	[EnumName("逻辑参数")]
	EnumInteractPatch225014 = 225014,
	[EnumName("逻辑参数")]
	EnumInteractPatch225015 = 225015,
	[EnumName("逻辑参数")]
	EnumInteractPatch225016 = 225016,
	[EnumName("逻辑参数")]
	EnumInteractPatch225017 = 225017,
	[EnumName("逻辑参数")]
	EnumInteractPatch225020 = 225020,
	[EnumName("逻辑参数")]
	EnumInteractPatch225021 = 225021,
	[EnumName("逻辑参数")]
	EnumInteractPatch2225020 = 2225020,
	[EnumName("逻辑参数")]
	EnumInteractPatch2225021 = 2225021,
	[EnumName("逻辑参数")]
	EnumInteractPatch225099 = 225099,
	/// <summary>
	/// From here the label is 显示隐藏NPC, a different string from the 隐藏显示NPC used at 600, 601, 10900
	/// and 10904, so any comparison on exact label text treats them as two groups. The values form
	/// a grid: a leading 5, 6, 7 or 8, then 0900–0903 or 1900–1903, which gives eight runs of four.
	/// </summary>
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch50900 = 50900,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch50901 = 50901,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch50902 = 50902,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch50903 = 50903,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch60900 = 60900,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch60901 = 60901,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch60902 = 60902,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch60903 = 60903,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch70900 = 70900,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch70901 = 70901,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch70902 = 70902,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch70903 = 70903,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch80900 = 80900,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch80901 = 80901,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch80902 = 80902,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch80903 = 80903,
	/// <summary>
	/// The 1900-series runs are declared after all the 0900-series runs, so numeric order differs
	/// from source order again: by value, 51900 sorts between 50903 and 60900.
	/// </summary>
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch51900 = 51900,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch51901 = 51901,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch51902 = 51902,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch51903 = 51903,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch61900 = 61900,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch61901 = 61901,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch61902 = 61902,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch61903 = 61903,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch71900 = 71900,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch71901 = 71901,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch71902 = 71902,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch71903 = 71903,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch81900 = 81900,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch81901 = 81901,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch81902 = 81902,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch81903 = 81903,
	/// <summary>
	/// 91121–91130 are ten consecutive 显示隐藏NPC values that sit outside the 0900/1900 grid above.
	/// </summary>
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch91121 = 91121,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch91122 = 91122,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch91123 = 91123,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch91124 = 91124,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch91125 = 91125,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch91126 = 91126,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch91127 = 91127,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch91128 = 91128,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch91129 = 91129,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch91130 = 91130,
	/// <summary>
	/// The 52857xx range mixes labels. 5285711–5285728 are 逻辑参数, with 5285717 and 5285718 not
	/// defined. 设置动画 then appears in threes (5285729–5285731, 5285736–5285738, 5285741–5285743)
	/// between shorter 逻辑参数 runs, and the range ends with four 逻辑参数 at 5285744–5285747.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch5285711 = 5285711,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285712 = 5285712,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285713 = 5285713,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285714 = 5285714,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285715 = 5285715,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285716 = 5285716,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285719 = 5285719,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285720 = 5285720,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285721 = 5285721,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285722 = 5285722,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285723 = 5285723,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285724 = 5285724,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285725 = 5285725,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285726 = 5285726,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285727 = 5285727,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285728 = 5285728,
	[EnumName("设置动画")]
	EnumInteractPatch5285729 = 5285729,
	[EnumName("设置动画")]
	EnumInteractPatch5285730 = 5285730,
	[EnumName("设置动画")]
	EnumInteractPatch5285731 = 5285731,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285732 = 5285732,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285733 = 5285733,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285734 = 5285734,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285735 = 5285735,
	[EnumName("设置动画")]
	EnumInteractPatch5285736 = 5285736,
	[EnumName("设置动画")]
	EnumInteractPatch5285737 = 5285737,
	[EnumName("设置动画")]
	EnumInteractPatch5285738 = 5285738,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285739 = 5285739,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285740 = 5285740,
	[EnumName("设置动画")]
	EnumInteractPatch5285741 = 5285741,
	[EnumName("设置动画")]
	EnumInteractPatch5285742 = 5285742,
	[EnumName("设置动画")]
	EnumInteractPatch5285743 = 5285743,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285744 = 5285744,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285745 = 5285745,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285746 = 5285746,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285747 = 5285747,
	/// <summary>
	/// 5285425–5285458 are declared after 5285747 but are numerically smaller, so Enum.GetValues
	/// lists this run before 5285711. It holds 逻辑参数 at 5285425–5285431, then 显示隐藏NPC from 5285432
	/// to 5285457 with 5285442–5285444 skipped, and 逻辑参数 again at its final member.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch5285425 = 5285425,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285426 = 5285426,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285427 = 5285427,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285428 = 5285428,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285429 = 5285429,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285430 = 5285430,
	[EnumName("逻辑参数")]
	EnumInteractPatch5285431 = 5285431,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285432 = 5285432,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285433 = 5285433,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285434 = 5285434,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285435 = 5285435,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285436 = 5285436,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285437 = 5285437,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285438 = 5285438,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285439 = 5285439,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285440 = 5285440,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285441 = 5285441,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285445 = 5285445,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285446 = 5285446,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285447 = 5285447,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285448 = 5285448,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285449 = 5285449,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285450 = 5285450,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285451 = 5285451,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285452 = 5285452,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285453 = 5285453,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285454 = 5285454,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285455 = 5285455,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285456 = 5285456,
	[EnumName("显示隐藏NPC")]
	EnumInteractPatch5285457 = 5285457,
	/// <summary>
	/// 5285458 is declared last but is not the largest value; that is 5285747, far below
	/// int.MaxValue (2,147,483,647), so the default int backing type holds every value here.
	/// </summary>
	[EnumName("逻辑参数")]
	EnumInteractPatch5285458 = 5285458
}
