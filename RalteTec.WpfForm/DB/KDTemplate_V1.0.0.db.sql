-- Schema of DB\KDTemplate_V1.0.0.db (template sections and templates; sections 1-9 are the
-- system sections, custom sections start at 10). Shipped with the nine system sections and no
-- templates.
-- Build: sqlite3 KDTemplate_V1.0.0.db < KDTemplate_V1.0.0.db.sql
create table GDKTempSectionModel(
    rowid integer primary key autoincrement,
    name text,
    nameEn text,
    section integer
);

create table GKDTemplateModel(
    rowid integer primary key autoincrement,
    row integer,
    base64String text,
    kdxFileBytes text,
    canEdit integer default 1,
    section integer,
    key text,
    name text,
    isCollection integer default 0
);

insert into GDKTempSectionModel(name, nameEn, section) values
('环烷烃', 'Cycloalkanes', 1),
('芳香环', 'Aromatics', 2),
('杂环', 'Heterocycles', 3),
('构象', 'Conformers', 4),
('氨基酸', 'Amino Acids', 5),
('糖类', 'Sugars', 6),
('核苷酸', 'Nucleotides', 7),
('官能团', 'Functional Groups', 8),
('实验仪器', 'Lab Equipment', 9);
