-- Schema of DB\RalteTecSUP_V22.3.db (abbreviation groups). Shipped empty: groups are added by the user.
-- Build: sqlite3 RalteTecSUP_V22.3.db < RalteTecSUP_V22.3.db.sql
create table GSGroupModel(
    Rowid integer primary key autoincrement,
    Smiles text,
    Content text,
    IsCollection integer default 0,
    CanEdit integer default 1,
    Key text,
    Name text,
    kdxFileBytes text,
    Base64String text,
    IsRHave integer default 0,
    IsDelete integer default 0
);
